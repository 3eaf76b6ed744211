/*
 * Women is an entity run by a generic state machine that starts in Rest_State with Global_State as
 * its global state. Update and handleMessage forward to that machine. The states call BoilWater
 * and Cook to raise temperatures and use the check and reset methods to move on.
 */
using UnityEngine;



public class Women : BaseGameEntity
{
    protected  MStateMachine.StateMachine<Women> stateMachine;
    /// <summary>
    /// These state objects are static, so every Women instance shares the same instances.
    /// </summary>
    public static State<Women> Global_State = new Global_State();
    public static State<Women> BoilWater_State= new BoilWater_State();
    public static State<Women> Cook_State = new Cook_State();
    public static State<Women> Rest_State = new Rest_State();

    private float m_waterTemperature;
    private float m_foodTemperature;


    public Women(int id)
        : base(id)
    {
        stateMachine = new MStateMachine.StateMachine<Women>();
        stateMachine.Init(this, Rest_State, null, Global_State);
    }

    public override void Update()
    {
        stateMachine.Update();
    }


    public MStateMachine.StateMachine<Women> getStateMachine()
    {
        return stateMachine;
    }

    public override void handleMessage(MStateMachine.Message message)
    {
        stateMachine.HandleMessage(message);
    }

    public void BoilWater()
    {
        
        // The temperature rises by 1 per call, so starting from 0 IsBoilWaterOver becomes true on
        // the 101st call.
        m_waterTemperature++;
    }

    public void Cook()
    {
        // At 0.5 per call from 0, IsCookOver becomes true on the 201st call.
        m_foodTemperature += 0.5f;
    }

    public bool IsBoilWaterOver()
    {
        return m_waterTemperature > 100;
    }

    public bool IsCookOver()
    {
        return m_foodTemperature> 100;
    }

    public void resetCook()
    {
        m_foodTemperature = 0;
    }

    public void resetBoilWater()
    {
        m_waterTemperature = 0;
    }



}
