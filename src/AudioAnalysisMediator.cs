/*
 * Mediator for AudioAnalysisView that fetches the current music, turns it into an AudioClip and
 * starts analysis. On start it asks the music command for the current music. A path reply is
 * loaded from disk by the LoadMusic coroutine, while a clip reply is used directly. Either way the
 * clip is first stored as the current music clip and then sent for analysis. The analysis-complete
 * event is forwarded to the view, which moves on.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using TorvoNo.MVC;

public class AudioAnalysisMediator : Mediator
{
    AudioAnalysisView _view;
    
    public AudioAnalysisMediator()
    {
    }


    protected override void OnStart()
    {
        Init();
    }

    public override void OnInit()
    {
        AddListener(AudioAnalysisEvent.AnalysisComplete, OnAnalysisComplete);
        AddListener(MusicCommandEvent.ResponseCurrentMusicPath, OnResponseCurrentMusicPath);
        AddListener(MusicCommandEvent.ResponseCurrentMusicClip, OnResponseCurrentMusicClip);
    }

    void Init()
    {
        _view = View as AudioAnalysisView;
        if (null == _view)
        {
            Debug.LogError("_view is null");
            return;
        }

        // Without a clip on the view, nothing is requested, so the analysis chain never starts.
        if (null == _view.Clip)
        {
            Debug.LogError("clip is null");
            return;
        }

        DispatchCommand(MusicCommandEvent.RequestCurrentMusic);
    }

    void OnAnalysisComplete(object[] param)
    {
        if (null == _view)
        {
            return;
        }
        _view.AnalysisComplete();
    }

    void OnResponseCurrentMusicPath(object[] param)
    {
        string path = (string)param[0];
        Debug.Log("response currentmusic:" + path);
        StartCoroutine(LoadMusic(path));
    }

    void OnResponseCurrentMusicClip(object[] param)
    {
        AudioClip clip = (AudioClip)param[0];
        DispatchCommand(MusicCommandEvent.SetCurrentMusicClip, new object[] { clip });
        DispatchCommand(AudioAnalysisEvent.Analysis, new object[] { clip });
    }

    IEnumerator LoadMusic(string filepath)
    {
        filepath = "file://" + filepath;
        Debug.Log("filepath:" + filepath);
        using (var uwr = UnityWebRequestMultimedia.GetAudioClip(filepath, AudioType.MPEG))
        {
            yield return uwr.SendWebRequest();
            if (uwr.isNetworkError)
            {
                Debug.LogError("LoadMusic Error:" + uwr.error);
            }
            else
            {
                AudioClip clip = DownloadHandlerAudioClip.GetContent(uwr);
                DispatchCommand(MusicCommandEvent.SetCurrentMusicClip, new object[] { clip });
                DispatchCommand(AudioAnalysisEvent.Analysis, new object[] { clip });
            }
        }
    }
}
