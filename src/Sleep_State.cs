/*
 * Each Execute makes the man sleep, then moves him to the go-out state once he can work; Enter and
 * Exit only log.
 */
using UnityEngine;

public class Sleep_State : State<Man>{

    public override void Execute(Man man)
    {
        man.Sleep();

        if (man.IsCanWork())
        {
            man.getStateMachine().ChangeState(Man.GoOut_State);
        }
    }

    public override void Enter(Man man)
    {
        Debug.Log("man----StartSleep");
    }

    public override void Exit (Man t)
    {
        Debug.Log("man----EndSleep");
    }
}
