/*
 * Runs audio analysis of a clip against the runway model bound under ModelType.RunwayModel.
 * OnAnalysis wires the analysis's completion event to AnalysisComplete, which posts a message that
 * OnMessage routes to OnAnalysisComplete, and that handler tells the mediators; if the start
 * fails, the mediators get AnalysisError instead.
 */
using UnityEngine;
using TorvoNo.MVC;
using TorvoNo;

public class AudioAnalysisCommand : Command
{
    public AudioAnalysisCommand(Contex contex)
		: base(contex)
    {
    }

    public override void OnStart()
    {
        AddListener(AudioAnalysisEvent.Analysis, OnAnalysis);
        OnMessage(AudioAnalysisEvent.AnalysisComplete, OnAnalysisComplete);
    }

    void OnAnalysis(object[] param)
    {
        AudioClip clip = (AudioClip)param[0];
        RunwayModel runwayModel = GetModel<RunwayModel>(ModelType.RunwayModel);
        if (runwayModel == null)
        {
            Debug.LogError("runway model is null");
            return;
        }

        AudioAnalysis analysis = new AudioAnalysis();
        analysis.Clip = clip;
        analysis.Runway = runwayModel;
        // Subscribing before StartAnalysis means a completion raised during the start call itself
        // still reaches AnalysisComplete.
        analysis.AnalysisCompleteEvent += AnalysisComplete;
        if (!analysis.StartAnalysis())
        {
            DispatchMediator(AudioAnalysisEvent.AnalysisError);
        }
    }

    void AnalysisComplete()
    {
        PostMessage(AudioAnalysisEvent.AnalysisComplete, new object[0]);
    }

    void OnAnalysisComplete(object[] param)
    {
        DispatchMediator(AudioAnalysisEvent.AnalysisComplete);
    }
}
