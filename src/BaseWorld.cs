using System.Collections.Generic;
using UnityEngine;
using MStateMachine;

/// <summary>
/// The state-machine demo's world: it creates the Man (id 0) and the Women (id 1) that the states
/// address, updates them every frame and delivers the messages they send each other through the
/// static messageDispatcher.
/// </summary>
public class BaseWorld : MonoBehaviour
{
    public static MessageDispatcher messageDispatcher = new MessageDispatcher();

    public Man man;
    public Women women;

    void Awake()
    {
        // A new world starts with a new dispatcher, so nothing queued for an older world arrives.
        messageDispatcher = new MessageDispatcher();
        man = new Man(0);
        women = new Women(1);
        messageDispatcher.RegisterEntity(man);
        messageDispatcher.RegisterEntity(women);
    }

    void Update()
    {
        messageDispatcher.DispatchDelayedMessages();
        man.Update();
        women.Update();
    }

    /// <summary>
    /// Knows the entities by id and hands each message to its receiver's handleMessage: at once when
    /// the delay is 0, otherwise on the first frame whose Time.time reaches the send time plus the
    /// delay (in seconds).
    /// </summary>
    public class MessageDispatcher
    {
        private readonly Dictionary<int, BaseGameEntity> entities = new Dictionary<int, BaseGameEntity>();
        private readonly List<KeyValuePair<double, Message>> delayed = new List<KeyValuePair<double, Message>>();

        public void RegisterEntity(BaseGameEntity entity)
        {
            entities[entity.getId()] = entity;
        }

        public BaseGameEntity GetEntity(int id)
        {
            BaseGameEntity entity;
            return entities.TryGetValue(id, out entity) ? entity : null;
        }

        public void DispatchMessage(double delay, int sender, int receiver, MessageType msg, object extraInfo)
        {
            Message message = new Message(sender, receiver, msg, extraInfo);
            if (delay <= 0)
            {
                Discharge(message);
            }
            else
            {
                delayed.Add(new KeyValuePair<double, Message>(Time.time + delay, message));
            }
        }

        /// <summary>
        /// Delivers, in the order they were sent, the delayed messages that are due.
        /// </summary>
        public void DispatchDelayedMessages()
        {
            List<Message> due = new List<Message>();
            for (int i = 0; i < delayed.Count; )
            {
                // A little slack for the float clock, so a message is not a frame late.
                if (delayed[i].Key <= Time.time + 1e-4)
                {
                    due.Add(delayed[i].Value);
                    delayed.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
            foreach (Message message in due)
            {
                Discharge(message);
            }
        }

        private void Discharge(Message message)
        {
            GetEntity(message.receiver).handleMessage(message);
        }
    }
}
