/*
 * Shows an open or save file dialog through one private helper. The helper applies the filter for
 * the requested type and seeds the dialog from the current path. It returns the chosen file name,
 * or the given path unchanged when the user cancels. Each public method builds a fresh dialog, and
 * the helper disposes it.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace UniversalProject
{
    /// <summary>
    /// 用文件对话框选择路径。
    /// </summary>
    public static class DialogFilePath
    {
        /// <summary>
        /// 文件类型，决定对话框的过滤器和默认扩展名。
        /// </summary>
        public enum ExtensionType { 自定义 }

        /// <summary>
        /// 打开文件对话框。取消时返回原路径。
        /// </summary>
        /// <param name="path">当前路径，不为空时对话框打开它所在的文件夹。</param>
        /// <param name="isAddExtension">没有扩展名的文件名是否补上默认扩展名。</param>
        public static string ReturnOpenPath(ExtensionType type, string path, bool isAddExtension)
        {
            return ReturnPath(new OpenFileDialog(), type, path, isAddExtension);
        }

        /// <summary>
        /// 保存文件对话框。取消时返回原路径。
        /// </summary>
        public static string ReturnSavePath(ExtensionType type, string path, bool isAddExtension)
        {
            return ReturnPath(new SaveFileDialog(), type, path, isAddExtension);
        }

        private static string ReturnPath(FileDialog fileDialog, ExtensionType type, string path, bool isAddExtension)
        {
            // The using block disposes the dialog it was handed, so a caller cannot reuse it
            // afterwards.
            using (fileDialog)
            {
                switch (type)
                {
                    case ExtensionType.自定义:
                        fileDialog.Filter = "自定义(*.testgui)|*.testgui|文本文件(*.txt)|*.txt|所有文件(*.*)|*.*";
                        // DefaultExt is written without a dot; with AddExtension set, a typed
                        // "newlog" comes back as "newlog.testgui".
                        fileDialog.DefaultExt = "testgui";
                        break;
                }
                fileDialog.AddExtension = isAddExtension;
                if (!String.IsNullOrEmpty(path))
                {
                    // GetFullPath resolves a relative path against the working directory first, so
                    // a bare "log.testgui" opens in that directory.
                    fileDialog.InitialDirectory = Path.GetDirectoryName(Path.GetFullPath(path));
                    fileDialog.FileName = Path.GetFileName(path);
                }

                // On cancel the given path is returned as is, including null or empty.
                return fileDialog.ShowDialog() == DialogResult.OK ? fileDialog.FileName : path;
            }
        }
    }
}
