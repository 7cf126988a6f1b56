/*
 * Wraps System.IO for reading, writing and organizing files. Reading swallows every error and
 * returns null, while both writes create the parent folder first and log failures. The rest
 * collects files recursively, copies a file only when the source is newer, and turns an MD5 hash
 * of a stream into hex through Converter.BytesToHexString. Folders are found by splitting on '/'
 * only.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

using UnityEngine;

namespace ME.Utils
{

    public static class FileHelper
    {
        /// <summary>
        /// U+FEFF, which Converter.StripBOM removes from the start of text.
        /// </summary>
        public const char BOM = (char)65279;
        public static string ReadAllText(string path)
        {
            try
            {
                // A missing file and a failed read both return null, so callers can't tell them
                // apart.
                if (System.IO.File.Exists(path))
                {
                    return System.IO.File.ReadAllText(path);
                }
            }
            catch (Exception)
            {

            }

            return null;
        }

        public static void Save(string path, byte[] data)
        {
            try
            {
                // Creates the folder before the last '/', so writes into a new subfolder succeed.
                CreateDirectory(path);
                System.IO.File.WriteAllBytes(path, data);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        public static void Save(string path, string text)
        {
            try
            {
                CreateDirectory(path);
                System.IO.File.WriteAllText(path, text);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        public static string ComputeMD5(System.IO.Stream stream)
        {
            HashAlgorithm ha = MD5.Create();
            byte[] hashBytes = ha.ComputeHash(stream);

            return Converter.BytesToHexString(hashBytes);
        }

        /// <summary>
        /// Depth-first: a directory's own files go in before its subdirectories are visited. A path
        /// that is a file is added as is, and a missing path adds nothing. Results are appended to
        /// the caller's list.
        /// </summary>
        public static void CollectFiles(string path, List<string> filelist)
        {
            if (!System.IO.Directory.Exists(path))
            {
                if (System.IO.File.Exists(path))
                {
                    filelist.Add(path);
                }
                return;
            }

            var files = System.IO.Directory.GetFiles(path);
            for (int i = 0; i < files.Length; ++i)
            {
                filelist.Add(files[i]);
            }

            var dirs = System.IO.Directory.GetDirectories(path);
            for (int i = 0; i < dirs.Length; ++i)
            {
                CollectFiles(dirs[i], filelist);
            }
        }

        public static void UpdateFile(string dst_dir, string dst_filename, string src_filepath)
        {
            string path = dst_filename;

            // Plain concatenation, so dst_dir must end with its own separator.
            string dstpath = dst_dir + path;

            if (!System.IO.Directory.Exists(dst_dir))
                System.IO.Directory.CreateDirectory(dst_dir);

            if (!System.IO.File.Exists(src_filepath))
            {
                Debug.LogError(src_filepath + " not found. build it first.");
                return;
            }

            if (System.IO.File.Exists(dstpath))
            {
                System.IO.FileInfo fi0 = new System.IO.FileInfo(src_filepath);
                System.IO.FileInfo fi1 = new System.IO.FileInfo(dstpath);
                // Equal timestamps also skip; only a strictly newer source is copied over the
                // target.
                if (fi0.LastWriteTime <= fi1.LastWriteTime)
                {
                    Debug.LogWarning("[SKIP] 目标文件比源文件更新，忽略本次更新: " + path);
                    return;
                }
            }

            System.IO.File.Copy(src_filepath, dstpath, true);

            Debug.Log("[UPDATE] " + path);
        }

        /// <summary>
        /// Only '/' is searched: "a/b/c.txt" gives "a/b", and "c.txt" comes back unchanged.
        /// </summary>
        public static string GetDirectory(string filename)
        {
            int last_pos = filename.LastIndexOf('/');
            return last_pos < 0 ? filename : filename.Substring(0, last_pos);
        }

        /// <summary>
        /// Does nothing when the name has no '/'.
        /// </summary>
        public static void CreateDirectory(string filename)
        {
            int last_pos = filename.LastIndexOf('/');
            if (last_pos >= 0)
            {
                string folder = filename.Substring(0, last_pos);
                if (!System.IO.Directory.Exists(folder))
                    System.IO.Directory.CreateDirectory(folder);
            }
        }
    }
}
