/// <summary>
/// A block field that takes a value dropped onto it (e.g. an audio item from the resource list).
/// DropFieldEditor shows Content and passes drops on.
/// </summary>
public interface IDropField
{
    bool IsAccepted(object target);

    void OnDrop(object target);

    string Content { get; }
}
