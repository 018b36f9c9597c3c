/*
 * Fires m_bulletNum bullets from one coroutine as repeated fans of m_wayNum directions spaced
 * m_betweenAngle apart around m_centerAngle. Each bullet spawns at a fixed offset from the
 * shooter's position, and after each full fan the speed drops by m_diffSpeed.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ============SpreadNwayShot Settings (SpreadNwayShotの設定項目)============<br />
/// 扇状Nwayタイプ（１つの弾、複数の弾、を交互に出現、次の発射タイミングでは指定した角度をずらして出現…と繰り返す）<br />
/// This script moves the beams in shape of fan.
/// </summary>
[AddComponentMenu("UniBulletHell/Shot Pattern/Spread nWay Shot")]
public class UbhSpreadNwayShot : UbhBaseShot
{
    [HeaderAttribute("===== SpreadNwayShot Settings =====")]
    [UnityEngine.Serialization.FormerlySerializedAs("_WayNum")]
	public int m_wayNum = 8;    // 弾数
    [RangeAttribute(0, 360)]
    [UnityEngine.Serialization.FormerlySerializedAs("_CenterAngle")]
    public float m_centerAngle = 180;
    [RangeAttribute(0, 360)]
    [UnityEngine.Serialization.FormerlySerializedAs("_BetweenAngle")]
    public float m_betweenAngle = 10;
    [UnityEngine.Serialization.FormerlySerializedAs("_DiffSpeed")]
    public float m_diffSpeed = 0.5f;

	protected override void Awake ()
	{
        base.Awake();
	}

	/// <summary>
	/// Shot.
	/// </summary>
	public override void Shot ()
	{
        StartCoroutine(ShotCoroutine());
	}

    private IEnumerator ShotCoroutine()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f || m_wayNum <= 0)
        {
            Debug.LogWarning("Cannot shot because BulletNum or BulletSpeed or WayNum is not set.");
            yield break;
        }

        // m_shooting is set before the loop, so a call made while a shot is still running does
        // nothing.
        if (m_shooting)
        {
            yield break;
        }
        m_shooting = true;

        int wayIndex = 0;
        float bulletSpeed = m_bulletSpeed;
        for (int i = 0; i < m_bulletNum; i++)
        {
            if (m_wayNum <= wayIndex)
            {
                wayIndex = 0;

                // WayNumに達したら加減算した値で計算
                bulletSpeed -= m_diffSpeed;
                // Keeps the speed above zero. For example, with speed 1 and diff 0.5 the fans fire
                // at 1, then 0.5; the next drop reaches 0, which is raised back to 0.5.
                while (bulletSpeed <= 0)
                {
                    bulletSpeed += Mathf.Abs(m_diffSpeed);
                }
            }

            Vector3 bulletPos = new Vector3(transform.position.x - 1.3f, transform.position.y, transform.position.z + 1.7f);   // 独自追加：見下ろし3D

            // Pool.
            UbhBullet bullet = GetBullet(bulletPos, transform.rotation);
            // An empty result ends the loop early, but FinishedShot still runs.
            if (bullet == null)
            {
                break;
            }

            // Calculate the angle.
            // WayNumが偶数なら間隔の１/２分ずらす
            float baseAngle = (m_wayNum % 2 == 0) ? ((m_centerAngle - m_betweenAngle / 2)) : (m_centerAngle); // 均等配置になるように調整計算
            // With an even way count, the base moves back by half a gap so that the fan is spread
            // evenly. For example, 8 ways with center 180 and gap 10 gives a base of 175.
            float angle = UbhUtil.GetShiftedAngle(wayIndex, baseAngle, m_betweenAngle);

            // Shot.
            ShotBullet(bullet, bulletSpeed, angle);
            AutoReleaseBulletGameObject(bullet.gameObject);

            wayIndex++;
        }

        FinishedShot();
    }
}
