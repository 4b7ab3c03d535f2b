/*
 * Copies files that pass a filter from a source directory tree into a folder named after the
 * source's last path segment under the target. Subfolders are recreated and existing files are
 * overwritten.
 */
using System;
using System.IO;
using System.Linq;

namespace VelleNix.Tools
{
    public static class DirectoryTools
    {
        public static void Copy(string sourcePath, string targetPath, Func<string, bool> filter)
        {
            // The folder name comes from splitting on '/'. A source ending in '/' gives an empty
            // last segment, so the files land directly in targetPath.
            var targetFolder = Path.Combine(targetPath, sourcePath.Split('/').Last());
        
            if (!Directory.Exists(targetFolder))
            {
                Directory.CreateDirectory(targetFolder);
            }

            foreach (var i in Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories))
            {
                // filter receives each full source path. A file a/src/x/y.txt under source a/src
                // is copied to targetFolder followed by /x/y.txt.
                if (!filter(i)) continue;
            
                //计算目标工作区路径
                var targetFile = targetFolder + i.Substring(sourcePath.Length);
                //确保目录存在，如果目录不存在，则创建目录
                var dir = Path.GetDirectoryName(targetFile);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                //复制文件，如果文件已存在，则替代
                File.Copy(i, targetFile, true);
            }
        }
    }
}
