/*
 * Turns a selected tree node into device path data. Segments in the node's full path are separated
 * by backslashes, each segment's fields are separated by ';', and a catalog's name is wrapped in
 * brackets. GetAllData fills every property from the current Node.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace SYREDOR.Forms.FileSharing
{
    public class SelectedNodeData
    {
        public TreeNode Node { get; set; }
        public string SelectedText { get; private set; }
        public string Name { get; private set; }
        public string CatalogPath { get; private set; }
        public string FilePath { get; private set; }
        public int FileSize { get; private set; }
        public string Path { get; private set; }
        public bool? IsCatalog { get; private set; }
        public string PathWithRoot { get; private set; }

        /// <summary>
        /// Example: a full path "[root]\[dir]\a.cfg;x;2500" gives FilePath "root\dir\a.cfg",
        /// CatalogPath "root\dir", FileSize ceil(2500 / 1024) * 1024 = 3072, and PathWithRoot
        /// "0:root\dir\a.cfg".
        /// </summary>
        public void GetAllData()
        {
            try
            {
                this.SelectedText = this.Node.Text;
                this.Name = new string(this.Node.Text.TakeWhile(chr => chr != ';').ToArray());
                string[] fullPath = this.Node.FullPath.Split('\\');
                string tmp;
                this.FilePath = tmp = string.Empty;
                this.CatalogPath = tmp;
                if (this.Node.Text.StartsWith("["))
                {
                    this.IsCatalog = true;
                    foreach (string t in fullPath)
                    {
                        // Each segment keeps only its first field with the brackets stripped. The
                        // loop adds a leading backslash that Skip(1) removes afterwards.
                        this.CatalogPath += "\\" + t.Split(';')[0].Split(new[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries)[0];
                    }
                    this.FilePath = string.Empty;
                    this.CatalogPath = tmp = new string(this.CatalogPath.Skip(1).ToArray());
                    this.Path = tmp;
                }
                else
                {
                    this.IsCatalog = false;
                    // Rounds the size given in the third field up to whole kilobytes. A text
                    // without that field throws and ends in the catch.
                    this.FileSize = (int)Math.Ceiling(Double.Parse(fullPath.Last().Split(';')[2]) / 1024.0) * 1024;
                    foreach (string t in fullPath)
                    {
                        this.FilePath += "\\" + t.Split(';')[0].Split(new[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries)[0];
                    }
                    string[] pathTemp = this.FilePath.Split('\\');
                    // Drops the file name, which leaves its parent catalog.
                    pathTemp = pathTemp.Take(pathTemp.Length - 1).ToArray();
                    this.CatalogPath = new string(string.Join("\\", pathTemp).Skip(1).ToArray());
                    this.FilePath = tmp = new string(this.FilePath.Skip(1).ToArray());
                    this.Path = tmp;
                }
                this.PathWithRoot = "0:" + this.Path;
            }
            catch (Exception)
            {
                // Any parsing failure marks the result invalid by setting Node and IsCatalog to
                // null. Properties set before the failure keep their values.
                this.Node = null;
                this.IsCatalog = null;
            }
        }
    }
}
