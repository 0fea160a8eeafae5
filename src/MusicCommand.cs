/*
 * Keeps the current music choice in the MusicModel bound under ModelType.Music and answers
 * requests for it. The setters store a file path or an AudioClip. RequestCurrentMusic replies with
 * the path when one is set and otherwise with the stored clip. If the model is missing, the
 * requests reply with null as the argument array.
 */
using UnityEngine;
using TorvoNo.MVC;

public class MusicCommand : Command
{
    public MusicCommand(Contex contex) : base(contex)
    {
    }

    public override void InitModel()
    {
        BindModel(ModelType.Music, Model.GetSingleton<MusicModel>());
    }

    public override void OnStart()
    {
        Debug.Log("music command onstart");
        AddListener(MusicCommandEvent.SetCurrentMusicPath, OnSetCurrentMusicPath);
        AddListener(MusicCommandEvent.SetCurrentMusicClip, OnSetCurrentMusicClip);
        AddListener(MusicCommandEvent.RequestCurrentMusic, OnRequestCurrentMusic);
        AddListener(MusicCommandEvent.RequestCurrentMusicClip, OnRequestCurrentMusicClip);
    }

    void OnSetCurrentMusicPath(object[] param)
    {
        MusicModel model = GetModel<MusicModel>(ModelType.Music);
        if (model == null)
        {
            Debug.LogError("musicModel is null");
            return;
        }

        // A null argument clears the path, so later music requests are answered with the stored
        // clip.
        if (param == null)
        {
            model.CurrentMusicPath = null;
            return;
        }

        string path = (string)param[0];
        model.CurrentMusicPath = path;
    }

    void OnSetCurrentMusicClip(object[] param)
    {
        MusicModel model = GetModel<MusicModel>(ModelType.Music);
        if (model == null)
        {
            Debug.LogError("musicModel is null");
            return;
        }

        // param must be non-null and hold an AudioClip at index 0.
        AudioClip clip = (AudioClip)param[0];
        model.CurrentAudioClip = clip;
    }

    void OnRequestCurrentMusic(object[] param)
    {
        MusicModel model = GetModel<MusicModel>(ModelType.Music);
        if (model == null)
        {
            Debug.LogError("musicModel is null");
            DispatchMediator(MusicCommandEvent.ResponseCurrentMusicPath, null);
            return;
        }

        // A null path selects the clip reply, for example before any path has been set; the clip
        // itself may also be null if none was stored.
        if (model.CurrentMusicPath == null)
        {
            Debug.Log("defualt music !!!!!!");
            DispatchMediator(MusicCommandEvent.ResponseCurrentMusicClip, new object[] { model.CurrentAudioClip });
        }
        else
        {
            DispatchMediator(MusicCommandEvent.ResponseCurrentMusicPath, new object[] { model.CurrentMusicPath });
        }
    }

    void OnRequestCurrentMusicClip(object[] param)
    {
        MusicModel model = GetModel<MusicModel>(ModelType.Music);
        if (model == null)
        {
            Debug.LogError("musicModel is null");
            DispatchMediator(MusicCommandEvent.ResponseCurrentMusicClip, null);
            return;
        }
        Debug.Log("OnRequestCurrentMusicClip");
        DispatchMediator(MusicCommandEvent.ResponseCurrentMusicClip, new object[] { model.CurrentAudioClip });
    }
}
