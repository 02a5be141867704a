/*
 * Builds an in-memory tree of a folder and all its subfolders, recording the paths of the .cs
 * files in each one. ParseCode then hands every recorded file to SourceFile, and all of them add
 * to one shared list of namespace elements.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace dotnetdoc
{
    class ProjectDirectory
    {
        public string Name;
        public List<ProjectDirectory> SubDirectories = new List<ProjectDirectory>();
        public List<string> SourceFilesNames = new List<string>();
        public ProjectDirectory(string path)
        {
            // The whole tree is read from disk here, recursively, so later changes on disk are not
            // seen.
            Name = new DirectoryInfo(path).Name;
            string[] files = Directory.GetFiles(path);
            foreach (var file in files)
            {
                // The comparison of the last three characters is case-sensitive, so "File.CS" is
                // skipped.
                string lastthree = file.Substring(file.Length - 3, 3);
                if (lastthree == ".cs")
                {
                    SourceFilesNames.Add(file);
                }
            }
            string[] subdirectories = Directory.GetDirectories(path);
            foreach (var subdirectoryPath in subdirectories)
            {
                SubDirectories.Add(new ProjectDirectory(subdirectoryPath));
            }
        }
        public int GetSourceFileCount()
        {
            return ReturnSourceFilesCount(this);
        }

        /// <summary>
        /// Counts this directory's files and adds each subdirectory's count through that
        /// subdirectory's own GetSourceFileCount.
        /// </summary>
        private int ReturnSourceFilesCount(ProjectDirectory projectDirectory)
        {
            int realsize = 0;
            foreach (var file in projectDirectory.SourceFilesNames)
            {
                var lastthree = file.Substring(file.Length - 3,3);
                if (lastthree == ".cs")
                    realsize++;
            }
            foreach (var subdir in projectDirectory.SubDirectories)
            {
                realsize += subdir.GetSourceFileCount();
            }
            return realsize;
        }
        public List<DocElement> ParseCode()
        {
            List<DocElement> docElements = new List<DocElement>();
            List<String> fileList = new List<string>();
            // Files come depth-first, a directory's own files before those of its subdirectories.
            // Because one list is shared, a namespace seen in several files becomes a single
            // element.
            GenerateFileList(fileList, this);
            foreach (var file in fileList)
            {
                ParseSingleFileCode(docElements, file);
            }
            return docElements;
        }

        private void ParseSingleFileCode(List<DocElement> docElements, string file)
        {
            SourceFile sourceFile = new SourceFile(file);
            sourceFile.Parse(docElements);
        }

        private void GenerateFileList(List<string> fileList, ProjectDirectory projectDirectory)
        {
            foreach (var file in projectDirectory.SourceFilesNames)
            {
                fileList.Add(file);
            }
            foreach (var dir in projectDirectory.SubDirectories)
            {
                GenerateFileList(fileList, dir);
            }
        }
    }
}
