/*
 * A file browser for choosing music from disk. LoadFileView lists the root directory on awake, and
 * on each folder click it rebuilds the list from pooled MenuItem prefabs: a ".." entry except at
 * the root, then visible folders, then visible files. _paths works as a stack of visited
 * directories that the ".." entry pops. Choosing a file, or a built-in track through
 * PlayDefaultMusic, sends the choice to the music command, clears the pool and loads the Loading
 * scene. The mediator is empty.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TorvoNo;
using TorvoNo.MVC;
using Resdef = TorvoNo.Resdef;


/* ------------------------------ Mediator ------------------------------ */
public class LoadFileMediator : Mediator
{
  public override void OnInit()
  {
  }
}


/* ------------------------------ View ------------------------------ */
public class LoadFileView : View
{
  public GameObject Content;
    
  private string _parentPath;
  private string _currentPath;
  /// <summary>
  /// Stack of listed directories: the last entry is the one shown now, and the count tells whether
  /// it is the root.
  /// </summary>
  private List<string> _paths = new List<string>();
  private Rect _contentRect;

  private List<GameObject> _menuItems = new List<GameObject>();

    protected override void InitMediator()
    {
        BindMediator(typeof(LoadFileMediator));
    }
    
  protected override void OnAwake()
  {
    Init();
  }

  private void Init() {
    if (null == Content) {
      return;
    }

    _contentRect = Content.GetComponent<RectTransform>().rect;

    string path = LoadFile.GetRootPath();
    Debug.Log("path:" + path);
    InitContent(path);
  }

  private void InitContent(string path) {
    if (null == Content) {
      return;
    }

    DirectoryInfo[] dirInfo;
    FileInfo[] fileInfo;
    bool loaded = LoadFile.GetFile(path, out dirInfo, out fileInfo);
    // On a failed read the old list stays and the path is not pushed.
    if (!loaded) {
      return;
    }

    // Old entries go back to the pool only after the new listing has been read successfully.
    foreach (var item in _menuItems)
    {
      PoolManager.Destroy(item);
    }
    _menuItems.Clear();

    Debug.Log("InitContent");

    _paths.Add(path);
    
    // Counted after the push, so a count of one means the root is being shown and no ".." entry is
    // added.
    bool isRoot = (1 == _paths.Count);
    
    int index = 0;
    // up directory
    if (!isRoot)
    {
      GameObject parentGo = PoolManager.GetInstance(Resdef.Prefab.Type.MenuItem, 
      ParentDirectoryRestart, null);
      _menuItems.Add(parentGo);
      index++;
    }
    
    foreach (DirectoryInfo item in dirInfo)
    {
      // hidden directory
      if ((item.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden) {
        continue;
      }

      GameObject go = PoolManager.GetInstance(Resdef.Prefab.Type.MenuItem, 
        DirectoryRestart, item);
      _menuItems.Add(go);
      index++;
    }

    foreach (FileInfo item in fileInfo)
    {
      // hidden file
      if ((item.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden) {
        continue;
      }

      GameObject go = PoolManager.GetInstance(Resdef.Prefab.Type.MenuItem, 
        FileRestart, item);
      _menuItems.Add(go);

      index++;
    }

    // Each entry is given 100 units of height. For example, 12 entries with a 600-high content
    // rect give a sizeDelta height of 600.
    Content.GetComponent<RectTransform>().sizeDelta = 
      new Vector2(0, index * 100 - _contentRect.height);
  }

  private void DirectoryRestart(GameObject go, object param) {
    // Restart callback handed to PoolManager.GetInstance, which receives the pooled object and the
    // DirectoryInfo that was passed as param.
    DirectoryInfo info = (DirectoryInfo)param;

    MenuItem item = go.GetComponent<MenuItem>();
    item.SetFile(MenuItemType.Folder, info.Name, 
      delegate { 
        OnDirectoryButtonClick(info.FullName);
      });
    go.transform.SetParent(Content.transform);
  }

  private void FileRestart(GameObject go, object param) {
    FileInfo info = (FileInfo)param;

    MenuItem item = go.GetComponent<MenuItem>();
    item.SetFile(MenuItemType.File, info.Name, 
      delegate { 
        OnFileButtonClick(info.FullName);
      });
    go.transform.SetParent(Content.transform);
  }

  private void ParentDirectoryRestart(GameObject go, object param) {
    MenuItem item = go.GetComponent<MenuItem>();
    item.SetFile(MenuItemType.Folder, "..", 
      delegate { 
        int count = _paths.Count;
        if (count <= 1) { // root, do nothing
          return;
        }
        // Example: _paths [root, A, A/B] yields parentPath A and drops to [root]. InitContent then
        // pushes A back, leaving [root, A].
        string parentPath = _paths[count - 2];
        // The next time enter will be add again, so remove this twice!
        _paths.RemoveAt(count - 1);
        _paths.RemoveAt(count - 2);

        OnDirectoryButtonClick(parentPath);
      });
    go.transform.SetParent(Content.transform);
  }

  private void OnDirectoryButtonClick(string path) {
    InitContent(path);
  }

  private void OnFileButtonClick(string path) {
    Debug.Log("button click:" + path);

    DispatchCommand(MusicCommandEvent.SetCurrentMusicPath, path);

    // The pool is cleared before the scene switch, here and in PlayDefaultMusic alike.
    PoolManager.Clear();
    SceneManager.LoadScene(Resdef.Scene.Type.Loading);
  }

  public void PlayDefaultMusic(int index) {
    Debug.Log("PlayDefaultMusic:" + index);

    // The path is reset to null and the clip is set directly, loaded from the built-in clips by
    // casting index to Resdef.Audio.ClipType.
    DispatchCommand(MusicCommandEvent.SetCurrentMusicPath, null);
    DispatchCommand(MusicCommandEvent.SetCurrentMusicClip, 
      AudioManager.LoadClip((Resdef.Audio.ClipType)index));

    PoolManager.Clear();
    SceneManager.LoadScene(Resdef.Scene.Type.Loading);
  }
}
