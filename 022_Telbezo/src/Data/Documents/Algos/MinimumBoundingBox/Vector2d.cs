namespace Telbezo.Data.Documents.Algos.MinimumBoundingBox;

/// <summary>
/// A point or direction in the plane.
/// </summary>
public readonly record struct Vector2d(double X, double Y);
