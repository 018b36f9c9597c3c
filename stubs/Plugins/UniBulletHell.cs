// Stand-in for the UniBulletHell plug-in's bases: the singleton base, the shot base, the bullet and the angle helper.
using EZObjectPools;
using UnityEngine;

public abstract class UbhSingletonMonoBehavior<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_instance;

    public static T instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<T>();
            }
            if (s_instance == null)
            {
                s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return s_instance;
        }
    }

    protected virtual void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this as T;
        }
    }
}

public abstract class UbhBaseShot : UbhMonoBehaviour
{
    public int m_bulletNum = 10;
    public float m_bulletSpeed = 2f;
    // Seconds a fired bullet flies before it goes back to the pool, if nothing hid it sooner.
    public float m_autoReleaseTime = 10f;

    protected bool m_shooting;

    private EZObjectPool m_bulletPool;

    protected virtual void Awake()
    {
    }

    public abstract void Shot();

    protected UbhBullet GetBullet(Vector3 pos, Quaternion rot)
    {
        if (m_bulletPool == null)
        {
            m_bulletPool = GameObject.FindGameObjectWithTag("BulletPool").GetComponent<EZObjectPool>();
        }
        GameObject go;
        return m_bulletPool.TryGetNextObject(pos, rot, out go) ? go.GetComponent<UbhBullet>() : null;
    }

    protected void ShotBullet(UbhBullet bullet, float speed, float angle)
    {
        bullet.Shot(speed, angle);
    }

    protected void AutoReleaseBulletGameObject(GameObject go)
    {
        go.GetComponent<UbhBullet>().m_releaseTime = Time.time + m_autoReleaseTime;
    }

    protected void FinishedShot()
    {
        m_shooting = false;
    }
}

public class UbhBullet : MonoBehaviour
{
    // Time.time at which the bullet hides itself; set by AutoReleaseBulletGameObject.
    public float m_releaseTime = float.MaxValue;

    private float m_speed;
    private float m_angle;
    private bool m_added;

    public void Shot(float speed, float angle)
    {
        m_speed = speed;
        m_angle = angle;
        if (!m_added)
        {
            m_added = true;
            UbhBulletManager.instance.AddBullet(this);
        }
    }

    // Angle 0 points up the screen (+z), 90 to the left (-x), 180 down (-z).
    public void UpdateMove()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (Time.time >= m_releaseTime)
        {
            gameObject.SetActive(false);
            return;
        }
        float rad = m_angle * Mathf.Deg2Rad;
        transform.position += new Vector3(-Mathf.Sin(rad), 0f, Mathf.Cos(rad)) * (m_speed * Time.deltaTime);
    }

    // A hidden bullet is back in the pool: it stops and forgets its release time, so whichever
    // shooter takes it next starts it afresh.
    void OnDisable()
    {
        m_speed = 0f;
        m_releaseTime = float.MaxValue;
    }
}

public static class UbhUtil
{
    // Way 0 is at baseAngle, then the ways alternate sides: +between, -between, +2*between, ...
    public static float GetShiftedAngle(int wayIndex, float baseAngle, float betweenAngle)
    {
        int side = (wayIndex % 2 == 1) ? 1 : -1;
        return baseAngle + side * ((wayIndex + 1) / 2) * betweenAngle;
    }
}
