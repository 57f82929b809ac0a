// Stand-in for QuestPDF's QuestPDF.Infrastructure types (QuestPDF is not served).
namespace QuestPDF.Infrastructure;

public enum LicenseType { Professional }

public enum Unit { Point, Centimetre }

/// <summary>A document: describes its pages on the container.</summary>
public interface IDocument
{
    void Compose(IDocumentContainer container);
}

public interface IDocumentContainer
{
    IDocumentContainer Page(Action<Fluent.PageDescriptor> handler);
}

/// <summary>A slot that takes one element: a column, a text or padding around another slot.</summary>
public interface IContainer
{
}
