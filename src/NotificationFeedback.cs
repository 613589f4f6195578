/// <summary>
/// Notification outcomes Success, Warning and Error; Success is the zero default.
/// </summary>
public enum NotificationFeedback
{
    Success,
    Warning,
    Error
}
