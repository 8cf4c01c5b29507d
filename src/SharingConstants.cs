/*
 * String constants equal to UIKit activity type identifiers for share destinations: social
 * posting, AirDrop, messages, mail, printing, copying to the pasteboard, assigning to a contact,
 * saving to the camera roll and adding to the reading list. Because they are const, their values
 * are compiled into any code that references them.
 */
using UnityEngine;

public class SharingConstants
{
    public const string FacebookActivity = "com.apple.UIKit.activity.PostToFacebook";
    public const string AirDropActivity = "com.apple.UIKit.activity.AirDrop";
    public const string TwitterActivity = "com.apple.UIKit.activity.PostToTwitter";
    public const string WeiboActivity = "com.apple.UIKit.activity.PostToWeibo";
    public const string MessageActivity = "com.apple.UIKit.activity.Message";
    public const string MailActivity = "com.apple.UIKit.activity.Mail";
    public const string PrintActivity = "com.apple.UIKit.activity.Print";
    public const string CopyActivity = "com.apple.UIKit.activity.CopyToPasteboard";
    public const string ContactActivity = "com.apple.UIKit.activity.AssignToContact";
    public const string CameraActivity = "com.apple.UIKit.activity.SaveToCameraRoll";
    public const string AddToReadingList = "com.apple.UIKit.activity.AddToReadingList";
}
