/*
 * Names storage methods as shared instances told apart by reference, and copies a finished
 * temporary file over its target through a FileManager.
 */
using System.IO;
using Common;

public sealed class SaveMethod
{
    public static readonly SaveMethod
    STORAGECONTAINER = new SaveMethod(),
    ISOLATEDSTORAGE = new SaveMethod(),
    STORAGEFOLDER = new SaveMethod(),
    METROSTORAGE = new SaveMethod(),
    // Marks that no storage method has been chosen.
    NOTSET = new SaveMethod();

    internal FileManager fileManager;

    /// <summary>
    /// Returns a new instance on each call, so it never equals any of the shared fields.
    /// </summary>
    public static SaveMethod WithMetafiles()
    {
        return new SaveMethod();
    }

    public static SaveMethod WithMetafilesNoCloud()
    {
        return WithMetafiles();
    }

    /// <summary>
    /// fileManager must be set first. Both streams close before the temporary file is deleted, and
    /// FileMode.Create overwrites an existing target.
    /// </summary>
    public void performSave(string tempFile, string target)
    {
        using (var input = fileManager.OpenStreamRead(tempFile))
        using (var output = fileManager.OpenStreamWrite(target, FileMode.Create))
            input.CopyTo(output);
        fileManager.DeleteFile(tempFile);
    }
};
