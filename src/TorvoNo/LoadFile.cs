/*
 * Lists the subdirectories and the .mp3 files of a folder, with a fixed Android external storage
 * root as the default starting point. Both listing methods return true whenever they return; a
 * missing or unreadable folder surfaces as an exception from DirectoryInfo instead.
 */
using UnityEngine;
using System.IO;

namespace TorvoNo
{
    public class LoadFile
    {
        /// <summary>
        /// 获取系统文件根目录
        /// </summary>
        /// <param name="directories">根目录下的所有目录</param>
        /// <param name="files">根目录下的所有文件</param>
        /// <returns>操作是否成功</returns>
        public static bool GetSystemRootFile(out DirectoryInfo[] directories, out FileInfo[] files)
        {
            //根目录路径： /storage/emulated/0
            string rootpath = "/storage/emulated/0";
            DirectoryInfo dir = new DirectoryInfo(rootpath);

            directories = dir.GetDirectories();
            // The pattern matches only files directly in this folder; mp3 files in subfolders show
            // up only when a caller lists that subfolder.
            files = dir.GetFiles("*.mp3");

            Debug.Log("get system file end");

            return true;
        }

        /// <summary>
        /// 获取该路径下的文件
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="directories">该路径下的所有目录</param>
        /// <param name="files">该路径下的所有文件</param>
        /// <returns>是否获取成功</returns>
        public static bool GetFile(string path, out DirectoryInfo[] directories, out FileInfo[] files)
        {
            DirectoryInfo dir = new DirectoryInfo(path);
            directories = dir.GetDirectories();
            files = dir.GetFiles("*.mp3");

            return true;
        }

        /// <summary>
        /// 获取文件系统根目录
        /// </summary>
        /// <returns>根目录路径</returns>
        public static string GetRootPath()
        {
            //根目录路径： /storage/emulated/0
            string rootpath = "/storage/emulated/0";

            return rootpath;
        }
    }
}
