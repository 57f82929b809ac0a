namespace Telbezo.Data.Cqrs.Documents;

/// <summary>
/// The image (page) of a document of a subject text, by key or hash.
/// </summary>
public sealed partial class GetSubjectTextImageQuery : IQuery<GetImageResult>;
