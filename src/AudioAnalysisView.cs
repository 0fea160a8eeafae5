/*
 * View with a public Clip field, bound to AudioAnalysisMediator, that loads the Game scene once
 * the mediator reports the analysis complete.
 */
using UnityEngine;
using TorvoNo.MVC;
using TorvoNo;
using TorvoNo.Resdef;

public class AudioAnalysisView : View
{
    public AudioClip Clip;
    public AudioAnalysisView()
    {
    }

    protected override void InitMediator()
    {
        BindMediator(typeof(AudioAnalysisMediator));
    }

    protected override void OnStart()
    {
    }

    public void AnalysisComplete()
    {
        SceneManager.LoadScene(Scene.Type.Game);
    }
}
