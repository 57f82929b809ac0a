using Google.Protobuf;

namespace Telbezo.Data.Forms;

/// <summary>
/// The generated message already holds Type and Data.
/// </summary>
public sealed partial class FormContainer : IFormContainer
{
    /// <summary>
    /// The form stored as its type number and its serialized data.
    /// </summary>
    public static FormContainer Create(IForm form) => new() { Type = form.FormType, Data = form.ToByteString() };
}
