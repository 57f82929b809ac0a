namespace Telbezo.Data.Forms;

/// <summary>
/// The generated message already holds Type and Data.
/// </summary>
public sealed partial class FormContainer : IFormContainer
{
}
