/// <summary>
/// An entity of the state-machine demo (and the racers' CharacterMachine): it has an id by which
/// messages reach it, and the world updates it once a frame.
/// </summary>
public class BaseGameEntity
{
    private int m_id;

    public BaseGameEntity(int id)
    {
        m_id = id;
    }

    public int getId()
    {
        return m_id;
    }

    public virtual void Init()
    {
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// Receives a message sent to this entity's id; the base entity ignores it.
    /// </summary>
    public virtual void handleMessage(MStateMachine.Message message)
    {
    }
}
