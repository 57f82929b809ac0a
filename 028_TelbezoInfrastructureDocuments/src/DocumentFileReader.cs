/*
 * Reads a document from a file path or a byte array, works out its kind from the content bytes,
 * and returns the input bytes together with a description. PDFs are opened read-only to get their
 * title, page count and a date. EDI content is unwrapped to its PDF first, but the EDI bytes are
 * what gets returned. Images are probed for their size and EXIF orientation, and JPEGs also for
 * their capture date. Parsing runs inside Task.Run, and unrecognised content yields a default
 * tuple.
 */
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ExifLib;
using Google.Protobuf.WellKnownTypes;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PhotoSauce.MagicScaler;
using Telbezo.Data.Documents;

namespace Telbezo.Infrastructure.Documents;

public class DocumentFileReader
{
  public async Task<(byte[] data, IDocumentDescription description)> Read(string filename)
  {
    // The buffer is sized from the stream length, and the MemoryStream wraps that same array, so
    // the copy fills it directly without an extra allocation.
    await using var stream = File.OpenRead(filename);
    var data = new byte[stream.Length];
    {
      using var ms = new MemoryStream(data);
      await stream.CopyToAsync(ms);
    }
    return await Read(data);
  }

  public async Task<(byte[] data, IDocumentDescription description)> Read(byte[] data)
  {
    // An empty array returns default, which is a null byte array and a null description.
    if (data?.Length == 0)
      return default;

    var analyser = new DocumentContentAnalyser();
    var ct = analyser.GetDocumentTypeFromContent(data);
    switch (ct)
    {
      case DocumentType.Pdf: return await ReadPdf(data);
      case DocumentType.EdiPdf: return await ReadEdiPdf(data);
      case DocumentType.Jpeg:
      case DocumentType.Jpegxl:
      case DocumentType.Png:
      case DocumentType.Webp:
      case DocumentType.Avif:
        return await ReadImage(data);
      default:
        // Content whose type name the analyser knows but this switch does not handle is dropped
        // silently. Only nameless content logs a warning with its first eight bytes as decimal
        // numbers.
        if (!string.IsNullOrEmpty(analyser.GetDocumentTypeNameFromContent(data)))
          return default;
        Serilog.Log.Warning("unknown content: {contentType}: {b}", ct, string.Join(" ", data.Take(8).Select(x => x.ToString())));
        return default;
    }
  }

  private async Task<(byte[] data, PdfDescription description)> ReadEdiPdf(byte[] data)
  {
    // The description comes from the embedded PDF, but the caller's original EDI bytes are
    // returned, so the stored data stays in its wrapped form.
    var pdf = EdiHelper.GetPdf(data);
    var (d, description) = await ReadPdf(pdf);
    return (data, description);
  }

  private async Task<(byte[] data, PdfDescription description)> ReadPdf(byte[] data)
  {
    return await Task.Run(() =>
                          {
                            using var stream = new MemoryStream(data);
                            using PdfDocument document = PdfReader.Open(stream, PdfDocumentOpenMode.ReadOnly);
                            // An unset modification date equals default(DateTime), so the creation
                            // date is used instead. If both are unset, Date stays null.
                            var modificationDate = document.Info.ModificationDate;
                            if (modificationDate == default)
                              modificationDate = document.Info.CreationDate;
                            // PDFs carry no EXIF data, so their orientation is always TopLeft.
                            var description = new PdfDescription
                                              {
                                                Note = document.Info.Title,
                                                Date = modificationDate != default ? Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(modificationDate.ToUniversalTime()) : null,
                                                Orientation = SvgOrientation.TopLeft,
                                                Pages = document.Pages.Count
                                              };
                            return (data, description);
                          });
  }

  /// <summary>
  /// Accepts an optional "D:" prefix followed by at least twelve digits, with optional seconds. For
  /// example "D:YYYYMMDDHHmm" becomes "YYYY-MM-DDTHH:mm:00" before parsing. The regex is not
  /// anchored, so a trailing time-zone suffix is ignored. Out-of-range fields make TryParse fail,
  /// which returns null.
  /// </summary>
  public static DateTime? ReadPdfDate(string date)
  {
    if (string.IsNullOrEmpty(date))
      return null;

    const string pattern = @"(D:)?(?<year>\d{4})(?<month>\d{2})(?<day>\d{2})(?<hour>\d{2})(?<minutes>\d{2})(?<seconds>\d{2})?";
    var r = new Regex(pattern);
    var match = r.Match(date);
    if (!match.Success)
      return null;

    if (!DateTime.TryParse($"{match.Groups["year"].Value}-{match.Groups["month"].Value}-{match.Groups["day"].Value}T{match.Groups["hour"].Value}:{match.Groups["minutes"].Value}:{(string.IsNullOrEmpty(match.Groups["seconds"].Value) ? "00" : match.Groups["seconds"].Value)}", out var dt))
      return null;

    return dt;
  }

  private async Task<(byte[] data, ImageDescription description)> ReadImage(byte[] data)
  {
    return await Task.Run(() =>
                          {
                            // These values stay zero when the image has no frames.
                            var refWidth = 0;
                            var refHeight = 0;
                            var orientation = SvgOrientation.Unspecified;
                            DateTime? created = null;
                            var imageInfo = ImageFileInfo.Load(data);
                            if (imageInfo.Frames.Any())
                            {
                              var frame = imageInfo.Frames[0];
                              refHeight = frame.Height;
                              refWidth = frame.Width;
                              orientation = (SvgOrientation)frame.ExifOrientation;
                              // EXIF RightTop and LeftBottom mean the image is stored rotated a
                              // quarter turn, so width and height are swapped to describe the
                              // image as displayed.
                              if (orientation == SvgOrientation.RightTop || orientation == SvgOrientation.LeftBottom)
                              {
                                refHeight = frame.Width;
                                refWidth = frame.Height;
                              }

                              // The dimensions now describe the image upright, so the description
                              // reports TopLeft instead of the EXIF value.
                              orientation = SvgOrientation.TopLeft;
                              
                              // Only JPEGs are read for a capture date. If ExifReader throws while
                              // reading the header, reader stays null and no date is set.
                              if (imageInfo.MimeType == "image/jpeg")
                              {
                                using (var stream = new MemoryStream(data))
                                {
                                  ExifReader reader = null;
                                  try
                                  {
                                    reader = new ExifReader(stream);
                                  }
                                  catch
                                  {
                                    // ignored
                                  }

                                  if (reader != null && reader.GetTagValue(ExifTags.DateTimeOriginal, out DateTime d))
                                    created = d;
                                }
                              }
                            }
                            
                            var result = new ImageDescription
                                         {
                                           Orientation = orientation != SvgOrientation.Unspecified ? orientation : SvgOrientation.TopLeft,
                                           RefHeight = refHeight,
                                           RefWidth = refWidth
                                         };
                            // ToUniversalTime treats an EXIF time of unspecified kind as local
                            // time before it becomes a protobuf Timestamp.
                            if (created.HasValue)
                              result.Date = created.Value.ToUniversalTime().ToTimestamp();
                            return (data, result);
                          });
  }
}
