using UnityEngine;

/// <summary>
/// Implements its own timer class. You can pause.
/// </summary>
public class UbhTimer : UbhSingletonMonoBehavior<UbhTimer>
{
    private float m_lastTime;
    private float m_deltaTime;
    private float m_frameCount;  // 追加
    private bool m_pausing;

    /// <summary>
    /// Gets the delta time.
    /// </summary>
    /// <value>The delta time.</value>
    public float deltaTime
    {
        get
        {
            return (m_pausing) ? 0f : m_deltaTime;
        }
    }

    public float frameCount
    {
        get
        {
            return m_frameCount;
        }
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake ()
	{
        // Seeding with the current time makes the first Update measure from Awake rather than from
        // zero.
        m_lastTime = Time.time;
        base.Awake();
	}

	private void Update()
	{
        float time = Time.time;
        // The delta is measured even while paused, and the getter returns 0 when paused.
        m_deltaTime = time - m_lastTime;
        m_lastTime = time;

        // frameCount counts only unpaused frames.
        if (!m_pausing)
        {
            m_frameCount++;
        }
	}

    /// <summary>
    /// Pause.
    /// </summary>
    public void Pause()
    {
        m_pausing = true;
    }

    /// <summary>
    /// Resume.
    /// </summary>
    public void Resume()
    {
        m_pausing = false;

        // Update the last time. This line fixes a problem that
        // if you call Resume() after a long Pause(), contents in
        // Update() are processed too quick.
        // ※Resume()で再開した直後に処理が変になるのを修正
        m_lastTime = Time.time;
    }
}
