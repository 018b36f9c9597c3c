/*
 * Keeps one moving object running along a lane. On enable it picks one of the lane's respawn
 * points and a random speed. A coroutine then checks every 0.1 s: it spawns an object from a
 * theme-specific EZObjectPool, or moves the current object back to its start once it nears the
 * opposite point. Pools are taken by index from the "MovingObjPool" object, and respawn points are
 * child transforms tagged "RespawnPoint". On disable the current object is deactivated and
 * forgotten.
 */
using UnityEngine;
using System.Collections;
using EZObjectPools;

public class MovingObjectsGround : MonoBehaviour {


    public float maxSpeed = 4;
    public float minSpeed = 2;
    public int lane = 1;
    public bool createRandomObjects;


    private EZObjectPool tankPool;
    private EZObjectPool tractorPool;
    private EZObjectPool chickenPool;
    private EZObjectPool sailBoatPool;
    private EZObjectPool RedTruckPool;
    private EZObjectPool FuelTruckPool;
    private EZObjectPool BunkBedPool;
    private EZObjectPool ContainerShipPool;




    protected int respawnNum;
    protected Transform[] respawns;
    private float movingSpeed;
    private GameObject mainCamera;
    private MainScript mainScript;
    private GameObject newMovingObject;

    void Awake()
    {
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        mainScript = mainCamera.GetComponent<MainScript>();

        // These indices decide which pool is which: 0 tank, 1 tractor, 2 chicken, 3 sail boat, 4
        // fuel truck, 5 red truck, 6 bunk bed, 7 container ship. The component order on the pool
        // object must match.
        tankPool = GameObject.FindGameObjectWithTag("MovingObjPool").GetComponents<EZObjectPool>()[0];
        tractorPool = GameObject.FindGameObjectWithTag("MovingObjPool").GetComponents<EZObjectPool>()[1];
        chickenPool = GameObject.FindGameObjectWithTag("MovingObjPool").GetComponents<EZObjectPool>()[2];
        sailBoatPool = GameObject.FindGameObjectWithTag("MovingObjPool").GetComponents<EZObjectPool>()[3];
        FuelTruckPool = GameObject.FindGameObjectWithTag("MovingObjPool").GetComponents<EZObjectPool>()[4];
        RedTruckPool = GameObject.FindGameObjectWithTag("MovingObjPool").GetComponents<EZObjectPool>()[5];
        BunkBedPool = GameObject.FindGameObjectWithTag("MovingObjPool").GetComponents<EZObjectPool>()[6];
        ContainerShipPool = GameObject.FindGameObjectWithTag("MovingObjPool").GetComponents<EZObjectPool>()[7];
        

        // GetComponentsInChildren includes this object's own transform and visits children in
        // hierarchy order.
        Transform[] components = GetComponentsInChildren<Transform>();

        // Holds exactly four tagged points. A fifth tagged child throws IndexOutOfRangeException,
        // and fewer than four leave null slots.
        respawns = new Transform[4];
        int respawnsInx = 0;
        
        foreach(Transform trans in components)
        {
            if (trans.CompareTag("RespawnPoint"))
            {
                respawns[respawnsInx] = trans;
                respawnsInx++;
            }
        }
        
    }

    void OnEnable()
    {
        refreshRespawnAndSpeed();
        // Unity stops an object's coroutines when it is disabled, so each enable starts a fresh
        // loop with freshly rolled values.
        StartCoroutine("respawnHandler");
    }

    /// <summary>
    /// Lane n maps to respawn indices 2n-2 and 2n-1, because the int Random.Range excludes its
    /// upper bound; lane 2 gives 2 or 3. The speed uses the float overload, whose range includes
    /// both ends.
    /// </summary>
    private void refreshRespawnAndSpeed()
    {
        int minRandomValue = (lane - 1) * 2;
        int maxRandomValue = (lane - 1) * 2 + 2;

        respawnNum = Random.Range(minRandomValue, maxRandomValue);

        movingSpeed = Random.Range(minSpeed, maxSpeed);
    }

    IEnumerator respawnHandler()
    {

        WaitForSeconds secWait = new WaitForSeconds(0.1f);
        while (true)
        {
            if (newMovingObject == null)
            {
                RespawnObject();
            }
            else
            {
                // The points pair up as 0 with 1 and 2 with 3. An object leaving one point is
                // recycled when its x comes within 0.8 units of the other point's x.
                float againstRespawnX = respawns[getIndexOfAgainstRespawnPoint()].transform.position.x;
                float movingObjX = newMovingObject.transform.position.x;
                if (isMovingObjNearAgainstRespawnX(movingObjX, againstRespawnX))
                {
                    // Only the position is reset; respawnNum and the speed are not rolled again,
                    // so the same object keeps looping on the same path.
                    newMovingObject.transform.position = respawns[respawnNum].position;
                }
            }
            
            
            
            yield return secWait;
        }
    }
    /// <summary>
    /// The comparison is strict, so a difference of exactly 0.8 does not count as near.
    /// </summary>
    private bool isMovingObjNearAgainstRespawnX(float movingObjX, float againstRespawnX)
    {
        if (Mathf.Abs(movingObjX - againstRespawnX) < 0.8f)
            return true;
        return false;
    }
    private int getIndexOfAgainstRespawnPoint()
    {
        switch (respawnNum)
        {
            case 0: return 1;
            case 1: return 0;
            case 2: return 3;
            case 3: return 2;
            // Only indices 0 to 3 are paired; any other respawnNum yields -1.
            default: return -1;
        }
    }

    /// <summary>
    /// Picks one of two pooled objects for the current theme with even odds; when the chosen pool's
    /// ObjectList is empty or has no free object it returns and leaves newMovingObject null, so the
    /// handler tries again on the next tick.
    /// </summary>
    protected virtual void RespawnObject()
    {
        if(mainScript != null)
        {
            switch (mainScript.currentTheme)
            {
                case GameTheme.Zombie:
                    {
                        if (Random.Range(0, 2).Equals(0))
                        {
                            if (!tankPool.ObjectList.Count.Equals(0))
                                tankPool.TryGetNextObject(respawns[respawnNum].position,
                                    Quaternion.Euler(respawns[respawnNum].rotation.eulerAngles), out newMovingObject);
                            else
                                return;
                        }
                        else if (!FuelTruckPool.ObjectList.Count.Equals(0))
                            FuelTruckPool.TryGetNextObject(respawns[respawnNum].position,
                                Quaternion.Euler(respawns[respawnNum].rotation.eulerAngles), out newMovingObject);
                        else
                            return;
                    }
                    break;
                case GameTheme.Infinite:
                    {
                        if (Random.Range(0, 2).Equals(0))
                        {
                            if (!chickenPool.ObjectList.Count.Equals(0))
                                chickenPool.TryGetNextObject(respawns[respawnNum].position,
                                    Quaternion.Euler(respawns[respawnNum].rotation.eulerAngles), out newMovingObject);
                            else
                                return;
                        }
                        else if (!BunkBedPool.ObjectList.Count.Equals(0))
                            BunkBedPool.TryGetNextObject(respawns[respawnNum].position,
                                Quaternion.Euler(respawns[respawnNum].rotation.eulerAngles), out newMovingObject);
                        else
                            return;
                    }
                    break;
                case GameTheme.Farm:
                    {
                        if (Random.Range(0, 2).Equals(0))
                        {
                            if (!tractorPool.ObjectList.Count.Equals(0))
                                tractorPool.TryGetNextObject(respawns[respawnNum].position,
                                    Quaternion.Euler(respawns[respawnNum].rotation.eulerAngles), out newMovingObject);
                            else
                                return;
                        }
                        else if (!RedTruckPool.ObjectList.Count.Equals(0))
                            RedTruckPool.TryGetNextObject(respawns[respawnNum].position,
                                Quaternion.Euler(respawns[respawnNum].rotation.eulerAngles), out newMovingObject);
                        else
                            return;
                    }
                    break;
                case GameTheme.Sea:
                    {
                        if (Random.Range(0, 2).Equals(0))
                        {
                            if (!sailBoatPool.ObjectList.Count.Equals(0))
                                sailBoatPool.TryGetNextObject(respawns[respawnNum].position,
                                    Quaternion.Euler(respawns[respawnNum].rotation.eulerAngles), out newMovingObject);
                            else
                                return;
                        }
                        else if (!ContainerShipPool.ObjectList.Count.Equals(0))
                            ContainerShipPool.TryGetNextObject(respawns[respawnNum].position,
                                Quaternion.Euler(respawns[respawnNum].rotation.eulerAngles), out newMovingObject);
                        else
                            return;
                    }
                    break;
            }
            // TryGetNextObject can leave the out value null when no object is free. Returning here
            // lets the coroutine retry on its next tick.
            if (newMovingObject == null)
                return;
            // Parenting makes the object follow its respawn point's transform. The speed rolled in
            // refreshRespawnAndSpeed is copied into its MovingScript.
            newMovingObject.transform.parent = respawns[respawnNum];
            MovingScript movingScript = newMovingObject.GetComponent<MovingScript>();
            movingScript.movingSpeed = movingSpeed;
        }

    }

    /// <summary>
    /// Deactivates the current object and clears the reference, so the next enable spawns a fresh
    /// one after rolling the point and speed again.
    /// </summary>
    void OnDisable()
    {
        if(newMovingObject != null)
        {
            newMovingObject.SetActive(false);
            newMovingObject = null;
        }
    }

}
