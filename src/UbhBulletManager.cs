using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UbhBulletクラスを管理するマネージャ<br />
/// Manager class for UbhBullet class.
/// </summary>
public class UbhBulletManager : UbhSingletonMonoBehavior<UbhBulletManager>
{
    private List<UbhBullet> m_bulletList;

    private void Update()
    {
        if (m_bulletList == null)
        {
            return;
        }

        // This loop can be the performance recponsibility.
        for (int i = 0; i < m_bulletList.Count; i++)
        {
            // Unity's == null is also true for destroyed bullets. Their slots are skipped here and
            // refilled by AddBullet.
            if (m_bulletList[i] == null)
            {
                continue;
            }

            if (!m_bulletList[i].enabled)
            {
                continue;
            }

            // Bullet direction is updated in this method.
            m_bulletList[i].UpdateMove();
        }
    }

    public void AddBullet(UbhBullet bullet)
    {
        if (m_bulletList == null)
        {
            // The large initial capacity avoids regrowing the list as bullets are added.
            m_bulletList = new List<UbhBullet> (4096);
        }

        // Reuse the empty element.
        for (int i = 0; i < m_bulletList.Count; i++)
        {
            if (m_bulletList[i] == null)
            {
                m_bulletList[i] = bullet;
                return;
            }
        }

        m_bulletList.Add (bullet);
    }
}
