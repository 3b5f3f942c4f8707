using Common;

public enum SaveMethod
{
    STORAGECONTAINER,
    ISOLATEDSTORAGE,
    STORAGEFOLDER,
    METROSTORAGE,
    /// <summary>
    /// Last member, value 4. It marks that no storage method has been chosen.
    /// </summary>
    NOTSET,
};
