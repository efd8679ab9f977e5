using UnityEngine;

/// <summary>
/// Base of the game's composed controls: InitializeComponent runs when the control wakes, and its
/// parts are added to Container.
/// </summary>
public class UserControl : MonoBehaviour
{
    private SpriteSL m_Container;

    public double Width { get; set; }

    public double Height { get; set; }

    /// <summary>
    /// The control's name, which is its object's name.
    /// </summary>
    public string Name
    {
        get { return gameObject.name; }
        set { gameObject.name = value; }
    }

    public SpriteSL Container
    {
        get
        {
            if (m_Container == null)
            {
                m_Container = gameObject.GetComponent<SpriteSL>();
                if (m_Container == null)
                {
                    m_Container = gameObject.AddComponent<SpriteSL>();
                }
            }
            return m_Container;
        }
    }

    protected virtual void Awake()
    {
        InitializeComponent();
    }

    protected virtual void InitializeComponent()
    {
    }

    public virtual void Destroy()
    {
        Object.Destroy(gameObject);
    }
}
