using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A behaviour that keeps its own x, y, z, scale and colour and projects them onto its transform.
/// With AutoProjection on (the default), every change of x, y, z or Scale projects at once; otherwise Project()
/// does it. Colour changes go through SetColor, which subclasses override.
/// </summary>
public class KJObject : MonoBehaviour
{
    float _x, _y, _z, _Scale = 1f;
    protected Color _Color = Color.white;
    public bool isFlipped;

    public bool AutoProjection { get; set; } = true;

    public float x
    {
        get { return _x; }
        set { _x = value; if (AutoProjection) Project(); }
    }

    public float y
    {
        get { return _y; }
        set { _y = value; if (AutoProjection) Project(); }
    }

    public float z
    {
        get { return _z; }
        set { _z = value; if (AutoProjection) Project(); }
    }

    public float Scale
    {
        get { return _Scale; }
        set { _Scale = value; if (AutoProjection) Project(); }
    }

    public Vector3 Position
    {
        get { return new Vector3(_x, _y, _z); }
    }

    public Color Color
    {
        get { return _Color; }
        set { _Color = value; SetColor(); }
    }

    /// <summary>
    /// Takes the starting x, y, z and scale from where the object was placed.
    /// </summary>
    protected virtual void Awake()
    {
        Vector3 p = transform.localPosition;
        _x = p.x;
        _y = p.y;
        _z = p.z;
        _Scale = transform.localScale.x;
    }

    /// <summary>
    /// Writes the position and scale to the transform; a flipped object mirrors on x.
    /// </summary>
    public virtual void Project()
    {
        transform.localPosition = new Vector3(_x, _y, _z);
        transform.localScale = new Vector3(isFlipped ? -_Scale : _Scale, _Scale, _Scale);
    }

    /// <summary>
    /// Applies the colour to the object's Graphic, if it has one.
    /// </summary>
    protected virtual void SetColor()
    {
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null)
        {
            graphic.color = _Color;
        }
    }

    public void SetX(float x)
    {
        _x = x;
        Project();
    }

    public void SetY(float y)
    {
        _y = y;
        Project();
    }

    /// <summary>
    /// OnActivate runs each time the object becomes active (also the first time, before any
    /// set-up by its owner).
    /// </summary>
    void OnEnable()
    {
        OnActivate();
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
        OnDeactivate();
    }

    /// <summary>
    /// Ends the object for good; subclasses that are reused (pooled) deactivate instead.
    /// </summary>
    public virtual void Terminate()
    {
        Destroy(gameObject);
    }

    protected virtual void OnActivate()
    {
    }

    protected virtual void OnDeactivate()
    {
    }
}
