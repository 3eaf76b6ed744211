/*
 * Models a fatigue-driven agent. A StateMachine<Man> built in the constructor starts in Work_State
 * and receives every Update and message. m_tire rises by 0.5 per Work call and falls by 0.5 per
 * Sleep call, and IsNeedSleep and IsCanWork expose the thresholds the states can test.
 */
using UnityEngine;
using MStateMachine;
public class Man : BaseGameEntity
{

        protected StateMachine<Man> stateMachine;

        /// <summary>
        /// These state objects are static, so every Man shares the same instances.
        /// </summary>
        public static State<Man> Sleep_State = new Sleep_State();

        public static State<Man> Work_State = new Work_State();

        public static State<Man> GoHome_State = new GoHome_State();

        public static State<Man> GoOut_State = new GoOut_State();

        private float m_tire;

        public Man(int id)
            : base(id)
        {

            stateMachine = new StateMachine<Man>();

            stateMachine.Init(this, Work_State, null,null);
            
        }



        public override void Update()
        {
            stateMachine.Update();
        }

        public StateMachine<Man> getStateMachine()
        {
            return stateMachine;
        }


        public override void handleMessage(Message message)
        {
            stateMachine.HandleMessage(message);
        }

        /// <summary>
        /// Starting from 0, it takes 201 Work calls (100.5) before this returns true.
        /// </summary>
        public bool IsNeedSleep()
        {
            return m_tire > 100;

        }

        public bool IsCanWork()
        {
            return m_tire <= 0;
        }

        /// <summary>
        /// 睡觉减少0.5
        /// </summary>
        public void Sleep()
        {
            m_tire -= (float)0.5;
        }

        /// <summary>
        /// 工作增加0.5
        /// </summary>
        public void Work()
        {
            m_tire += (float)0.5;
        }

    }
