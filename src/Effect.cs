/*
 * Base for effects added to an actor's object. Awake, Start and Update forward to virtual hooks:
 * OnAwake caches the Actor on the same object, Start activates the effect, and Deactivate destroys
 * the component. The prop level of host, for this effect's type, selects level and datum.
 */
using UnityEngine;

public class Effect : MonoBehaviour
{
    public Actor host;

    public int level
    {
        get {
            return host.GetPropLevel(GetType());
        }
    }

    public GameManager.LevelDatum datum
    {
        get {
            return GameManager.instance.props[GetType()].levelData[host.GetPropLevel(GetType())];
        }
    }

    protected Actor actor;

    void Awake()
    {
        OnAwake();
    }

    void Start()
    {
        OnStart();
    }

    void Update()
    {
        OnUpdate();
    }

    protected virtual void OnAwake()
    {
        actor = GetComponent<Actor>();
    }

    protected virtual void OnStart()
    {
        Activate ();
    }

    protected virtual void OnUpdate()
    {
        
    }

    public virtual void Activate()
    {
    }

    public virtual void Deactivate()
    {
        Destroy(this);
    }
}
