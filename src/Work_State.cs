/*
 * Work_State is the working state for Man. Each Execute calls Work and switches to
 * Man.GoHome_State once IsNeedSleep reports true. Enter and Exit only log.
 */
using UnityEngine;

public class Work_State : State<Man>
{
    public  Work_State()
    {
    }

    public override  void Enter(Man man)
    {
        Debug.Log("man----StartWork");
    }

    public override  void Execute(Man man)
    {
        man.Work();
        if (man.IsNeedSleep())
        {
            man.getStateMachine().ChangeState(Man.GoHome_State);
        }
    }

    public override  void Exit(Man man)
    {
        Debug.Log("man----EndWork");
    }

};
