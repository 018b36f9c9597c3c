/*
 * Gives subclasses transform, renderer, rigidbody and rigidbody2D properties that hide the
 * inherited members and fetch each component with GetComponent on first read, keeping it in a
 * private field for later reads.
 */
using UnityEngine;

/// <summary>
/// 独自拡張 : UnityEngine.MonoBehaviour<br />
/// This class extends MonoBehaviour and having the cache processor about components.
/// </summary>
public abstract class UbhMonoBehaviour : MonoBehaviour
{
    private Transform m_transform;
    private Renderer m_renderer;
    private Rigidbody m_rigidbody;
    private Rigidbody2D m_rigidbody2D;

    // Transform
    new public Transform transform
    {
        get
        {
            // Unity's null test also treats a destroyed component as null, so a missing or
            // destroyed component makes every read repeat the GetComponent lookup.
            if (m_transform == null)
            {
                m_transform = GetComponent<Transform>();
            }
            return m_transform;
        }
    }

    // Renderer
    new public Renderer renderer
    {
        get
        {
            if (m_renderer == null)
            {
                m_renderer = GetComponent<Renderer>();
            }
            return m_renderer;
        }
    }

    // 独自拡張
    // Rigidbody
    new public Rigidbody rigidbody
    {
        get
        {
            if (m_rigidbody == null)
            {
                m_rigidbody = GetComponent<Rigidbody>();
            }
            return m_rigidbody;
        }
    }

    // 独自拡張
    // Rigidbody2D
    new public Rigidbody2D rigidbody2D
    {
        get
        {
            if (m_rigidbody2D == null)
            {
                m_rigidbody2D = GetComponent<Rigidbody2D>();
            }
            return m_rigidbody2D;
        }
    }
}
