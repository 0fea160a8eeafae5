/*
 * Answers runway requests from mediators using the RunwayModel bound under ModelType.RunwayModel.
 * Each handler reads the model and dispatches a matching response: the initial runways, the next
 * runway, the current runway on a collision or a request, or whether the current runway is the
 * last. Where there is nothing to return, the argument array is null. The next-runway reply goes
 * out under RunwayViewEvent and the others under RunwayCommandEvent.
 */
using UnityEngine;
using TorvoNo.MVC;

public class RunwayCommand : Command {
    public RunwayCommand(Contex contex) : base(contex)
    {
    }
	
    public override void OnStart()
    {
        AddListener(RunwayCommandEvent.RequestNextRunway, OnRequestNextRunway);
        AddListener(RunwayCommandEvent.RequestInitRunway, OnRequestInitRunway);
        AddListener(RunwayCommandEvent.RequestLastRunway, OnRequestLastRunway);
        AddListener(RunwayCommandEvent.RequestCollide, OnRequestCollide);
        AddListener(RunwayCommandEvent.RequestCurrentRunway, OnRequestCurrentRunway);
    }

    void OnRequestNextRunway(object[] param)
    {
        RunwayModel runwayModel = GetModel<RunwayModel>(ModelType.RunwayModel);
        if (runwayModel == null)
        {
            Debug.LogError("runwayModel is null");
            DispatchMediator(RunwayViewEvent.ResponseNextRunway, null);
            return;
        }

        RunwayData data;
        // GetNextRunway advances the model's indices even when it fails, so each request moves the
        // current runway forward one step.
        if (!runwayModel.GetNextRunway(out data))
        {
            Debug.Log("GetNextRunway error");
            DispatchMediator(RunwayViewEvent.ResponseNextRunway, null);
            return;
        }
        DispatchMediator(RunwayViewEvent.ResponseNextRunway, new object[] { data });
    }

    void OnRequestInitRunway(object[] param)
    {
        RunwayModel runwayModel = GetModel<RunwayModel>(ModelType.RunwayModel);
        if (runwayModel == null)
        {
            Debug.LogError("runwayModel is null");
            DispatchMediator(RunwayCommandEvent.ResponseInitRunway, null);
            return;
        }

        RunwayData[] datas = null;
        if (!runwayModel.GetInitRunway(ref datas))
        {
            Debug.LogError("GetInitRunway error");
            DispatchMediator(RunwayCommandEvent.ResponseInitRunway, null);
            return;
        }
        // The reply carries the initial runways and a start index of 0; for example, it holds the
        // first three runways when the list holds five.
        DispatchMediator(RunwayCommandEvent.ResponseInitRunway, new object[] { datas, 0 });
    }

    void OnRequestLastRunway(object[] param)
    {
        RunwayModel runwayModel = GetModel<RunwayModel>(ModelType.RunwayModel);
        if (runwayModel == null)
        {
            Debug.LogError("runwayModel is null");
            // With no model, no reply is sent here or in the two handlers below, whereas the init
            // and next handlers reply with null.
            return;
        }
        DispatchMediator(RunwayCommandEvent.ResponseLastRunway, new object[] { runwayModel.IsLastRunway() });
    }

    void OnRequestCollide(object[] param)
    {
        RunwayModel runwayModel = GetModel<RunwayModel>(ModelType.RunwayModel);
        if (runwayModel == null)
        {
            Debug.LogError("runwayModel is null");
            return;
        }

        // On the last runway the reply carries null instead of runway data; a failed lookup below
        // sends no reply at all.
        if (runwayModel.IsLastRunway())
        {
            Debug.Log("IsLastRunway");
            DispatchMediator(RunwayCommandEvent.ResponseCollide, null);
            return;
        }

        RunwayData data;
        if (!runwayModel.GetCurrentRunway(out data))
        {
            Debug.LogError("GetCurrentRunway error");
            return;
        }
        Debug.Log("OnRequestCollide request xxx3");
        DispatchMediator(RunwayCommandEvent.ResponseCollide, new object[] { data });
    }

    void OnRequestCurrentRunway(object[] param)
    {
        RunwayModel runwayModel = GetModel<RunwayModel>(ModelType.RunwayModel);
        if (runwayModel == null)
        {
            Debug.LogError("runwayModel is null");
            return;
        }

        // Same rule as for collisions: null on the last runway, the current runway's data
        // otherwise.
        if (runwayModel.IsLastRunway())
        {
            Debug.Log("IsLastRunway");
            DispatchMediator(RunwayCommandEvent.ResponseCurrentRunway, null);
            return;
        }

        RunwayData data;
        if (!runwayModel.GetCurrentRunway(out data))
        {
            Debug.LogError("GetCurrentRunway error");
            return;
        }
        DispatchMediator(RunwayCommandEvent.ResponseCurrentRunway, new object[] { data });

    }
}
