/*
 * Spawns a pooled missile-assist pickup, tilted -90 degrees about x, only when a 0 to 99 roll
 * beats missileAssistChance: 98 or 99 by default.
 */
using UnityEngine;
using EZObjectPools;

public class ItemHandler : MonoBehaviour
{
    public EZObjectPool missileAssistPool;

    public int missileAssistChance = 97;

    public void CreateMissileAssist (Vector3 _position)
    {
        if (Random.Range(0, 100) > missileAssistChance)
        {
            GameObject go;
            missileAssistPool.TryGetNextObject(_position, Quaternion.Euler(-90, 0, 0), out go);
        }
    }
}
