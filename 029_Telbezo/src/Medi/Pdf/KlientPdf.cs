/*
 * Pairs a PDF's raw bytes with the senior's id and display name.
 */
namespace Telbezo.Medi.Pdf;

internal record KlientPdf(int SeniorId, string SeniorName, byte[] Data);
