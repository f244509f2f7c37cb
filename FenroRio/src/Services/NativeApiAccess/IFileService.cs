/*
 * Platform file access: resolves a directory by type and opens files, with a PDF MIME type by
 * default.
 */
using FenroRio.Helpers;

namespace FenroRio.Services.NativeApiAccess
{
    public interface IFileService
    {
        string GetDirectoryPath(FileHelper.DirectoryType directoryType);

        void OpenFile(string filePath, string fileType = "application/pdf");
    }
}
