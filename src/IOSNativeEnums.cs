/// <summary>
/// iOS native plugin enums for date picker modes, dialog answers, gallery image formats, plist
/// value types, booleans, image sources, purchase kinds, device idiom, social actions and events,
/// swipes, music playback and cloud service access.
/// </summary>
public enum IOSDateTimePickerMode
{
    Time = 1,
    Date = 2,
    DateAndTime = 3,
    CountdownTimer = 4
}

public enum IOSDialogResult
{
    YES = 0,
    NO = 1,
    RATED = 2,
    REMIND = 3,
    DECLINED = 4
}

public enum IOSGalleryLoadImageFormat
{
    PNG = 0,
    JPEG = 1
}

public enum ISD_PlistValueTypes
{
    String = 0,
    Integer = 1,
    Float = 2,
    Boolean = 3,
    Array = 4,
    Dictionary = 5
}

/// <summary>
/// Yes is 0 and No is 1, so the number is the inverse of a C-style true/false.
/// </summary>
public enum ISN_Bool
{
    Yes = 0,
    No = 1
}

public enum ISN_ImageSource
{
    Library = 0,
    Album = 1,
    Camera = 2
}

public enum ISN_InAppType
{
    Consumable = 0,
    NonConsumable = 1
}

public enum ISN_InterfaceIdiom
{
    /// <summary>
    /// Undefined is -1, so a default value of this enum is Phone.
    /// </summary>
    Phone = 0,
    Pad = 1,
    Undefined = -1
}

public enum ISN_SoomlaAction
{
    UPDATE_STATUS = 0,
    UPDATE_STORY = 1,
    UPLOAD_IMAGE = 2,
    GET_CONTACTS = 3,
    GET_FEED = 4
}

public enum ISN_SoomlaEvent
{
    STARTED = 1,
    FINISHED = 2,
    CANCELLED = 3,
    FAILED = 4
}

public enum ISN_SwipeDirection
{
    Up = 0,
    Down = 1,
    Left = 2,
    Right = 3
}

public enum InAppPurchaseState
{
    Purchased = 0,
    Failed = 1,
    Deferred = 2,
    Restored = 3
}

public enum MP_MusicPlaybackState
{
    Stopped = 0,
    Playing = 1,
    Paused = 2,
    MPMInterrupted = 3,
    SeekingForward = 4,
    SeekingBackward = 5
}

public enum MP_MusicRepeatMode
{
    Default = 0,
    None = 1,
    One = 2,
    All = 3
}

public enum MP_MusicShuffleMode
{
    Default = 0,
    Off = 1,
    Songs = 2,
    Albums = 3
}

public enum SA_EditorNotificationType
{
    Message = 0,
    Achievement = 1,
    Leaderboards = 2,
    Error = 3
}

public enum SK_CloudServiceAuthorizationStatus
{
    NotDetermine = 0,
    Denied = 1,
    Restricted = 2,
    Authorized = 3
}

public enum SK_CloudServiceCapability
{
    /// <summary>
    /// Values 1 and 256 use separate bits, so capabilities can be combined with bitwise OR into one
    /// value.
    /// </summary>
    None = 0,
    MusicCatalogPlayback = 1,
    AddToCloudMusicLibrary = 256
}
