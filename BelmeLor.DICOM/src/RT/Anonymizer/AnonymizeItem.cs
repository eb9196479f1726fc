/*
 * Describes one anonymization rule: a tag given as group and element, the action for it, a
 * replacement value used with Replace, and an IsTarget switch. It also supplies the default list
 * of rules. Items are built through the constructors or deserialized by Newtonsoft.Json through
 * the marked constructor, and the copy constructor and Update copy all five values from another
 * item.
 */
using Newtonsoft.Json;

namespace BelmeLor.DICOM.RT.Anonymizer;

/// <summary>
/// Represents Attribute item.
/// </summary>
public partial class AnonymizeItem
{
    /// <summary>
    /// What is done with the attribute: its value replaced, emptied, or the attribute removed.
    /// </summary>
    public enum AnonymizingAction
    {
        /// <summary>
        /// Only Replace is paired with a value here, through the constructor that takes
        /// replaceValue.
        /// </summary>
        Replace,
        Empty,
        Remove
    }

    /// <summary>
    /// Newtonsoft.Json deserializes through this constructor, so Group and Element, whose setters
    /// are private, are filled from its parameters.
    /// </summary>
    [JsonConstructor]
    public AnonymizeItem(ushort group, ushort element, AnonymizingAction action)
    {
        Group = group;
        Element = element;
        Action = action;
    }

    /// <summary>
    /// An item that replaces the value with replaceValue.
    /// </summary>
    public AnonymizeItem(ushort group, ushort element, string replaceValue)
        : this(group, element, AnonymizingAction.Replace)
    {
        // Action is already Replace through the chained constructor.
        ReplaceValue = replaceValue;
    }

    public AnonymizeItem(AnonymizeItem src)
    {
        // Goes through Update, so IsTarget comes from src and not from its default of true.
        Update(src);
    }

    public ushort Group { get; private set; }

    public ushort Element { get; private set; }

    public AnonymizingAction Action { get; set; }

    /// <summary>
    /// Null unless the replace constructor, this setter, Update or deserialization gives it a
    /// value.
    /// </summary>
    public string ReplaceValue { get; set; }

    /// <summary>
    /// Only items that are targets are applied.
    /// </summary>
    public bool IsTarget { get; set; } = true;

    /// <summary>
    /// Takes every value of src.
    /// </summary>
    public void Update(AnonymizeItem src)
    {
        // Group and Element can change only here and in the constructors.
        Group = src.Group;
        Element = src.Element;
        Action = src.Action;
        ReplaceValue = src.ReplaceValue;
        IsTarget = src.IsTarget;
    }

    /// <summary>
    /// The default items: every listed attribute emptied or removed.
    /// </summary>
    public static IEnumerable<AnonymizeItem> EnumDefault() => AnonymizeColl();

    /// <summary>
    /// Enumerates DICOM attributes marked as
    /// subject of anonymization.
    /// </summary>
    public static IEnumerable<AnonymizeItem> AnonymizeColl()
    {
        // Fifty items are yielded; three of them use Remove and every other uses Empty, so no
        // default item replaces a value. Each call yields new objects, so changes to them do not
        // reach the next call.
        yield return new AnonymizeItem(0x10, 0x10, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x10, 0x20, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x10, 0x30, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x10, 0x32, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x10, 0x40, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x10, 0x1000, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x10, 0x1001, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x10, 0x1010, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x10, 0x1020, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x10, 0x1030, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x10, 0x1040, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x10, 0x1060, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x10, 0x21B0, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x10, 0x4000, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x10, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x20, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x21, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x22, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x23, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x30, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x31, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x32, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x33, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x50, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x80, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x81, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x90, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x92, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x94, AnonymizingAction.Remove);
        yield return new AnonymizeItem(0x08, 0x1010, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x1030, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x103E, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x80, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x1040, AnonymizingAction.Remove);
        yield return new AnonymizeItem(0x08, 0x1048, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x1050, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x1060, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x1070, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x1080, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x1090, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x08, 0x2111, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x18, 0x1000, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x18, 0x1030, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x20, 0x10, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x20, 0x11, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x20, 0x4000, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x300E, 0x04, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x300E, 0x05, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x300E, 0x8, AnonymizingAction.Empty);
        yield return new AnonymizeItem(0x300A, 0x13, AnonymizingAction.Remove);
    }
}
