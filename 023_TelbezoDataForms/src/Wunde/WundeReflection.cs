/*
 * Builds the protobuf file descriptor for the messages and enums of the Telbezo.Data.Forms.Wunde
 * namespace and exposes it through one read-only static property. The static constructor decodes
 * an embedded serialized descriptor and links it to four dependency descriptors. It then binds
 * eleven enum types and four message types to the descriptor's entries by position. Nothing has to
 * be called in advance: the first read of Descriptor runs the whole setup, and afterwards the
 * result is never rebuilt or replaced. A failure during setup makes the class unusable for the
 * rest of the process.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code
namespace Telbezo.Data.Forms.Wunde {
#region Static file descriptor bootstrap
/// <summary>
/// Static holder with no instance state. Its only data is the descriptor, which every caller
/// shares. All work happens in the type initializer, so the class has no methods to call in a
/// particular order.
/// </summary>
public static class WundeReflection {
  #region Descriptor
  /// <summary>
  /// Assigned in exactly one place, the static constructor, and never written again. After a
  /// successful type initialization it holds the same descriptor object for the life of the
  /// process.
  /// </summary>
  private static pbr::FileDescriptor descriptor;
    /// <summary>
    /// Returns the cached descriptor without any further work. The first access from any thread
    /// runs the static constructor, so a caller never sees a half-built value. If that constructor
    /// threw, every later access raises TypeInitializationException instead of returning null.
    /// </summary>
    public static pbr::FileDescriptor Descriptor { get { return descriptor; } }

  /// <summary>
  /// The runtime runs this at most once and blocks concurrent first readers until it finishes.
  /// Decoding, dependency linking and type binding therefore happen exactly once. Their cost falls
  /// on whichever code touches the class first.
  /// </summary>
  static WundeReflection() {
    // The chunks are joined into one Base64 text and decoded into the bytes of a serialized
    // descriptor. The split into lines matters only for the source layout. Editing any chunk
    // alters the decoded bytes, and text that is not valid Base64 makes FromBase64String throw
    // FormatException, which then fails type initialization. The bytes must also stay consistent
    // with the type list passed below.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "ChFXdW5kZS93dW5kZS5wcm90bxIZVHJhbnNkb2suRGF0YS5Gb3Jtcy5XdW5k",
          "ZRoPZGF0YS9kYXRhLnByb3RvGh5kYXRhL2RvY3VtZW50cy9kb2N1bWVudHMu",
          "cHJvdG8aEWZvcm1zL2Zvcm1zLnByb3RvGhFBL2FubGVpdHVuZy5wcm90byLi",
          "AQoLV3VuZHN0YWRpdW0SPQoJdmVyb3J0dW5nGAEgASgOMiouVHJhbnNkb2su",
          "RGF0YS5Gb3Jtcy5XdW5kZS5XdW5kVmVyb3J0dW5nZW4SNwoHc3RhZGl1bRgC",
          "IAEoDjImLlRyYW5zZG9rLkRhdGEuRm9ybXMuV3VuZGUuV3VuZHN0YWRpZW4S",
          "RQoOYmVzY2hhZmZlbmhlaXQYAyABKA4yLS5UcmFuc2Rvay5EYXRhLkZvcm1z",
          "Lld1bmRlLld1bmRiZXNjaGFmZmVuaGVpdBIUCgxiZXNjaHJlaWJ1bmcYBCAB",
          "KAki1gEKCkV4c3VkYXRpb24STgoOYmVzY2hhZmZlbmhlaXQYASABKA4yNi5U",
          "cmFuc2Rvay5EYXRhLkZvcm1zLld1bmRlLkV4c3VkYXRpb25zQmVzY2hhZmZl",
          "bmhlaXRlbhI7CgVtZW5nZRgCIAEoDjIsLlRyYW5zZG9rLkRhdGEuRm9ybXMu",
          "V3VuZGUuRXhzdWRhdGlvbnNNZW5nZW4SOwoFZmFyYmUYAyABKA4yLC5UcmFu",
          "c2Rvay5EYXRhLkZvcm1zLld1bmRlLkV4c3VkYXRpb25zRmFyYmVuIvwIChBX",
          "dW5kYmVzY2hyZWlidW5nEjMKBWltYWdlGAEgASgLMiQuVHJhbnNkb2suRGF0",
          "YS5Eb2N1bWVudHMuRG9jdW1lbnRSZWYSDgoGbGFlbmdlGAIgASgBEg4KBmJy",
          "ZWl0ZRgDIAEoARIPCgdmbGFlY2hlGAQgASgBEg0KBXRpZWZlGAUgASgBEhMK",
          "C3d1bmRzY2htZXJ6GAYgASgFEiAKGHd1bmRzY2htZXJ6X2Jlc2NocmVpYnVu",
          "ZxgcIAEoCRJQChZ3dW5kaW5mZWt0aW9uc196ZWljaGVuGAcgAygOMjAuVHJh",
          "bnNkb2suRGF0YS5Gb3Jtcy5XdW5kZS5XdW5kaW5mZWt0aW9uc1plaWNoZW4S",
          "OwoLd3VuZHN0YWRpZW4YCCADKAsyJi5UcmFuc2Rvay5EYXRhLkZvcm1zLld1",
          "bmRlLld1bmRzdGFkaXVtEkAKDnd1bmRyYW5kX2FydGVuGAkgAygOMiguVHJh",
          "bnNkb2suRGF0YS5Gb3Jtcy5XdW5kZS5XdW5kcmFuZEFydGVuEkoKE3d1bmR1",
          "bWdlYnVuZ3NfYXJ0ZW4YCiADKA4yLS5UcmFuc2Rvay5EYXRhLkZvcm1zLld1",
          "bmRlLld1bmR1bWdlYnVuZ3NBcnRlbhI7CgxleHN1ZGF0aW9uZW4YCyADKAsy",
          "JS5UcmFuc2Rvay5EYXRhLkZvcm1zLld1bmRlLkV4c3VkYXRpb24SOwoMbG9r",
          "YWxpc2F0aW9uGAwgASgLMiUuVHJhbnNkb2suRGF0YS5Eb2N1bWVudHMuTG9j",
          "YWxpemF0aW9uEjUKB1d1bmRhcnQYDSABKA4yJC5UcmFuc2Rvay5EYXRhLkZv",
          "cm1zLld1bmRlLld1bmRhcnRlbhIdChVXdW5kYXJ0X3NwZXppZmlrYXRpb24Y",
          "DiABKAkSHgoWV3VuZGFydF9rbGFzc2lmaWthdGlvbhgPIAEoCRI9CgxXdW5k",
          "dXJzYWNoZW4YECADKA4yJy5UcmFuc2Rvay5EYXRhLkZvcm1zLld1bmRlLld1",
          "bmR1cnNhY2hlbhIhChlXdW5kdXJzYWNoZV9zcGV6aWZpa2F0aW9uGBEgASgJ",
          "EiUKCXJlYXNvbl9pZBgSIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkEhEKCW9i",
          "amVjdF9pZBgTIAEoCRImCgRzZWl0GBQgASgLMhguVHJhbnNkb2suRGF0YS5M",
          "b2NhbERhdGUSFQoNaXNfaGlkZGVuX29sZBgVIAEoCBIzCglhbmxlaXR1bmcY",
          "FiABKAsyIC5UcmFuc2Rvay5EYXRhLkZvcm1zLkEuQW5sZWl0dW5nEhAKCHRp",
          "ZWZlX2NtGBggASgBEi4KDGlzX2hpZGRlbl9hdBgZIAEoCzIYLlRyYW5zZG9r",
          "LkRhdGEuTG9jYWxEYXRlEkQKD2RpZmZfb3BlcmF0aW9ucxgaIAMoCzIrLlRy",
          "YW5zZG9rLkRhdGEuRm9ybXMuRm9ybUZpZWxkRGlmZk9wZXJhdGlvbhIRCgli",
          "ZW1lcmt1bmcYGyABKAlKBAgXEBgiwwUKEld1bmRiZXNjaHJlaWJ1bmdlbhIl",
          "CglyZWFzb25faWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBIRCglvYmpl",
          "Y3RfaWQYAiABKAkSSQoGd3VuZGVuGAMgAygLMjkuVHJhbnNkb2suRGF0YS5G",
          "b3Jtcy5XdW5kZS5XdW5kYmVzY2hyZWlidW5nZW4uV3VuZGVuRW50cnkSSwoH",
          "Y2hhbmdlZBgEIAMoCzI6LlRyYW5zZG9rLkRhdGEuRm9ybXMuV3VuZGUuV3Vu",
          "ZGJlc2NocmVpYnVuZ2VuLkNoYW5nZWRFbnRyeRIzCglhbmxlaXR1bmcYBSAB",
          "KAsyIC5UcmFuc2Rvay5EYXRhLkZvcm1zLkEuQW5sZWl0dW5nEhgKEGFic2No",
          "bHVzc2JlcmljaHQYBiABKAkSDwoHdmVyc2lvbhgHIAEoBRIzChFjaGFuZ2Vk",
          "X2FubGVpdHVuZxgIIAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9jYWxEYXRlEiQK",
          "CHByZXZpb3VzGAkgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSDAoEaHRtbBgK",
          "IAEoCRImCgRkYXRlGAsgASgLMhguVHJhbnNkb2suRGF0YS5Mb2NhbERhdGUS",
          "RAoPZGlmZl9vcGVyYXRpb25zGAwgAygLMisuVHJhbnNkb2suRGF0YS5Gb3Jt",
          "cy5Gb3JtRmllbGREaWZmT3BlcmF0aW9uGloKC1d1bmRlbkVudHJ5EgsKA2tl",
          "eRgBIAEoBRI6CgV2YWx1ZRgCIAEoCzIrLlRyYW5zZG9rLkRhdGEuRm9ybXMu",
          "V3VuZGUuV3VuZGJlc2NocmVpYnVuZzoCOAEaSAoMQ2hhbmdlZEVudHJ5EgsK",
          "A2tleRgBIAEoBRInCgV2YWx1ZRgCIAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9j",
          "YWxEYXRlOgI4ASqyAgoVV3VuZGluZmVrdGlvbnNaZWljaGVuEiYKIldVTkRJ",
          "TkZFS1RJT05TX1pFSUNIRU5fVU5TUEVDSUZJRUQQABIMCghXSV9LRUlORRAB",
          "Eg8KC1dJX0ZSQUdMSUNIEAISDgoKV0lfUk9FVFVORxADEhEKDVdJX1NDSFdF",
          "TExVTkcQBBIOCgpXSV9TQ0hNRVJaEAUSFAoQV0lfVUVCRVJXQUVSTVVORxAG",
          "Eh4KGldJX0ZVTktUSU9OU0VJTlNDSFJBRU5LVU5HEAcSGAoUV0lfRUlUUklH",
          "RV9TRUtSRVRJT04QCBIbChdXSV9HRVJVQ0hfVUVCRUxSSUVDSEVORBAJEhcK",
          "E1dJX0dFUlVDSF9TVUVTU0xJQ0gQChIZChVXSV9GQUVLVUxBTlRfUklFQ0hF",
          "TkQQCyryAQoLV3VuZHN0YWRpZW4SGwoXV1VORFNUQURJRU5fVU5TUEVDSUZJ",
          "RUQQABIcChhXU19GSUJSSU5PRVNfRkVTVEhBRlRFTkQQARIaChZXU19GSUJS",
          "SU5PRVNfU0NITUlFUklHEAISGQoVV1NfR1JBTlVMSUVSRU5EX0JMQVNTEAMS",
          "HgoaV1NfR1JBTlVMSUVSRU5EX0ZSSVNDSF9ST1QQBBIWChJXU19FUElUSEVM",
          "SVNJRVJFTkQQBRIRCg1XU19ORUtST1RJU0NIEAYSJgoiV1NfRlJFSUxJRUdF",
          "TkRFX0tOT0NIRU5fVU5EX1NFSE5FThAHKmQKEld1bmRiZXNjaGFmZmVuaGVp",
          "dBIiCh5XVU5EQkVTQ0hBRkZFTkhFSVRfVU5TUEVDSUZJRUQQABIOCgpXQl9U",
          "Uk9DS0VOEAESDQoJV0JfRkVVQ0hUEAISCwoHV0JfTkFTUxADKpgCCg1XdW5k",
          "cmFuZEFydGVuEh4KGldVTkRSQU5EX0FSVEVOX1VOU1BFQ0lGSUVEEAASDQoJ",
          "V1JfSU5UQUtUEAESEQoNV1JfT0VERU1BVE9FUxACEhYKEldSX0xFSUNIVF9H",
          "RVJPRVRFVBADEhUKEVdSX1NUQVJLX0dFUk9FVEVUEAQSEAoMV1JfTUFaRVJJ",
          "RVJUEAUSDgoKV1JfVFJPQ0tFThAGEhIKDldSX1pFUktMVUVGVEVUEAcSDgoK",
          "V1JfV1VMU1RJRxAIEg4KCldSX1RBU0NIRU4QCRIWChJXUl9FUElUSEVMSVNJ",
          "RVJFTkQQChISCg5XUl9CTEFVX0xJVklERRALEhQKEFdSX0hZUEVSS0VSQVRP",
          "U0UQDCrFAgoSV3VuZHVtZ2VidW5nc0FydGVuEiMKH1dVTkRVTUdFQlVOR1Nf",
          "QVJURU5fVU5TUEVDSUZJRUQQABIUChBXVU1fVU5BVUZGQUVMTElHEAESEAoM",
          "V1VNX0dFUk9FVEVUEAISEgoOV1VNX09FREVNQVRPRVMQAxISCg5XVU1fRUta",
          "RU1BVE9FUxAEEg8KC1dVTV9KVUNLRU5EEAUSEQoNV1VNX1NDSFVQUEVORBAG",
          "EhYKEldVTV9QRVJHQU1FTlRBUlRJRxAHEhAKDFdVTV9IQUVNQVRPTRAIEhEK",
          "DVdVTV9QRVRFQ0hJRU4QCRIaChZXVU1fSFlQRVJQSUdNRU5USUVSVU5HEAoS",
          "EwoPV1VNX0JMQVVfTElWSURFEAsSFQoRV1VNX0hZUEVSS0VSQVRPU0UQDBIR",
          "Cg1XVU1fTUFaRVJJRVJUEA0qsQEKG0V4c3VkYXRpb25zQmVzY2hhZmZlbmhl",
          "aXRlbhIsCihFWFNVREFUSU9OU19CRVNDSEFGRkVOSEVJVEVOX1VOU1BFQ0lG",
          "SUVEEAASDgoKRVhCX1NFUk9FUxABEg4KCkVYQl9CTFVUSUcQAhIXChNFWEJf",
          "T0JTT0xFVEVfRUlUUklHEAMSFQoRRVhCX0JMVVRJR19TRVJPRVMQBBIUChBF",
          "WEJfWkFFSEZMVUVTU0lHEAUqmwEKEUV4c3VkYXRpb25zTWVuZ2VuEiIKHkVY",
          "U1VEQVRJT05TX01FTkdFTl9VTlNQRUNJRklFRBAAEg0KCUVYTV9XRU5JRxAB",
          "Eg8KC0VYTV9NQUVTU0lHEAISFgoSRVhNX1NUQVJLX05BRVNTRU5EEAMSGwoX",
          "RVhNX1NFSFJfU1RBUktfTkFFU1NFTkQQBBINCglFWE1fS0VJTkUQBSrPAQoR",
          "RXhzdWRhdGlvbnNGYXJiZW4SIgoeRVhTVURBVElPTlNfRkFSQkVOX1VOU1BF",
          "Q0lGSUVEEAASDwoLRVhGX0ZBUkJMT1MQARIQCgxFWEZfR0VMQkxJQ0gQAhIQ",
          "CgxFWEZfUk9FVExJQ0gQAxISCg5FWEZfQlJBRVVOTElDSBAEEhEKDUVYRl9H",
          "UlVFTkxJQ0gQBRIRCg1FWEZfR0VMQl9HUkFVEAYSEwoPRVhGX0JSQVVOX0dS",
          "VUVOEAcSEgoORVhGX0JMQVVfR1JVRU4QCCrzAwoJV3VuZGFydGVuEhkKFVdV",
          "TkRBUlRFTl9VTlNQRUNJRklFRBAAEg8KC1dfREVLVUJJVFVTEAESEgoOV19V",
          "TENVU19DUlVSSVMQAhIRCg1XX0hBVVRST0VUVU5HEAMSFAoQV19TUEFOTlVO",
          "R1NCTEFTRRAEEhAKDFdfQUJMRURFUlVORxAFEhIKDldfQUJTQ0hVRVJGVU5H",
          "EAYSEQoNV19WRVJCUkVOTlVORxAHEhAKDFdfREVSTUFUSVRJUxAIEigKJFdf",
          "SU5LT05USU5FTlpfQVNTT1pJSUVSVEVfREVSTUFUSVRJUxAJEhQKEFdfQUJT",
          "WkVTU19GSVNURUwQChIQCgxXX0lOVEVSVFJJR08QCxIXChNXX0NISVJVR0lT",
          "Q0hFX1dVTkRFEAwSGgoWV19QRUdfU09OREVfR0FTVFJPVFVCRRANEg4KCldf",
          "Q1lTVE9GSVgQDhILCgdXX1NUT01BEA8SHgoaV19ESUFCRVRJU0NIRVNfRlVT",
          "U1NZTkRST00QEBITCg9XX01BTElHTkVfV1VOREUQERIWChJXX1RST0NLRU5F",
          "X05FS1JPU0UQEhITCg9XX05BSFRERUhJU1pFTloQExIbChdXX1NVUFJBUF9C",
          "TEFTRU5LQVRIRVRFUhAUEg8KC1dfU09OU1RJR0VTEGMqhgUKDFd1bmR1cnNh",
          "Y2hlbhIcChhXVU5EVVJTQUNIRU5fVU5TUEVDSUZJRUQQABIgChxXVV9SRUlC",
          "X1NDSEVSX0RSVUNLQkVMQVNUVU5HEAESIgoeV1VfQkVFSU5UUkFFQ0hUSUdU",
          "RV9NT0JJTElUQUVUEAISEQoNV1VfVkVSTEVUWlVORxADEhMKD1dVX0ZFVUNI",
          "VElHS0VJVBAEEhIKDldVX0lOS09OVElORU5aEAUSEwoPV1VfVUVCRVJHRVdJ",
          "Q0hUEAYSEwoPV1VfVU5URVJHRVdJQ0hUEAcSDwoLV1VfSEFFTUFUT00QCBIu",
          "CipXVV9CRUVJTlRSQUVDSFRJR1RFUl9GTFVFU1NJR0tFSVRTSEFVU0hBTFQQ",
          "CRIUChBXVV9FSVdFSVNTTUFOR0VMEAoSFwoTV1VfTUFOR0VMRVJOQUVIUlVO",
          "RxALEg0KCVdVX09FREVNRRAMEi8KK1dVX0JFRUlOVFJBRUNIVElHVEVfQVJU",
          "RVJJRUxMRV9EVVJDSEJMVVRVTkcQDRIsCihXVV9CRUVJTlRSQUVDSFRJR1RF",
          "X1ZFTk9FU0VfRFVSQ0hCTFVUVU5HEA4SJAogV1VfVkVSQUVOREVSVEVfS09F",
          "UlBFUlRFTVBFUkFUVVIQDxIPCgtXVV9ESUFCRVRFUxAQEhAKDFdVX0lORkVL",
          "VElPThAREhYKEldVX1BPTFlORVVST1BBVEhJRRASEg8KC1dVX0FMTEVSR0lF",
          "EBMSIwofV1VfQkVFSU5UUkFFQ0hUSUdURV9LT09QRVJBVElPThAUEg0KCVdV",
          "X1RyYXVtYRAVEgsKB1dVX1BhdmsQFhIKCgZXVV9DdmkQFxIPCgtXVV9TT05T",
          "VElHRRBjKn4KD1d1bmRWZXJvcnR1bmdlbhIgChxXVU5EX1ZFUk9SVFVOR0VO",
          "X1VOU1BFQ0lGSUVEEAASEwoPV1ZfVk9MTFNUQUVORElHEAESEQoNV1ZfR1JP",
          "U1NURUlMUxACEgwKCFdWX1RFSUxTEAMSEwoPV1ZfR0VSSU5HRlVFR0lHEARC",
          "HKoCGVRyYW5zZG9rLkRhdGEuRm9ybXMuV3VuZGViBnByb3RvMw=="));
    // Parses the bytes and resolves imports against the four dependency descriptors. Reading their
    // Descriptor properties forces those classes to initialize first, so they must not depend back
    // on this one. CLR types are matched by position: enums in the first array, then messages,
    // each property-name list in field order. A reordering silently binds the wrong member. The
    // nulls mean no extensions, and per message no oneofs, nested enums, extensions or nested
    // types. The exception is Wundbeschreibungen, which has two nested slots, both null.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { Telbezo.Data.DataReflection.Descriptor, Telbezo.Data.Documents.DocumentsReflection.Descriptor, Telbezo.Data.Forms.FormsReflection.Descriptor, Telbezo.Data.Forms.A.AnleitungReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(new System.Type[] {typeof(global::Telbezo.Data.Forms.Wunde.WundinfektionsZeichen), typeof(global::Telbezo.Data.Forms.Wunde.Wundstadien), typeof(global::Telbezo.Data.Forms.Wunde.Wundbeschaffenheit), typeof(global::Telbezo.Data.Forms.Wunde.WundrandArten), typeof(global::Telbezo.Data.Forms.Wunde.WundumgebungsArten), typeof(global::Telbezo.Data.Forms.Wunde.ExsudationsBeschaffenheiten), typeof(global::Telbezo.Data.Forms.Wunde.ExsudationsMengen), typeof(global::Telbezo.Data.Forms.Wunde.ExsudationsFarben), typeof(global::Telbezo.Data.Forms.Wunde.Wundarten), typeof(global::Telbezo.Data.Forms.Wunde.Wundursachen), typeof(global::Telbezo.Data.Forms.Wunde.WundVerortungen), }, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Forms.Wunde.Wundstadium), global::Telbezo.Data.Forms.Wunde.Wundstadium.Parser, new[]{ "Verortung", "Stadium", "Beschaffenheit", "Beschreibung" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Forms.Wunde.Exsudation), global::Telbezo.Data.Forms.Wunde.Exsudation.Parser, new[]{ "Beschaffenheit", "Menge", "Farbe" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Forms.Wunde.Wundbeschreibung), global::Telbezo.Data.Forms.Wunde.Wundbeschreibung.Parser, new[]{ "Image", "Laenge", "Breite", "Flaeche", "Tiefe", "Wundschmerz", "WundschmerzBeschreibung", "WundinfektionsZeichen", "Wundstadien", "WundrandArten", "WundumgebungsArten", "Exsudationen", "Lokalisation", "Wundart", "WundartSpezifikation", "WundartKlassifikation", "Wundursachen", "WundursacheSpezifikation", "ReasonId", "ObjectId", "Seit", "IsHiddenOld", "Anleitung", "TiefeCm", "IsHiddenAt", "DiffOperations", "Bemerkung" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Forms.Wunde.Wundbeschreibungen), global::Telbezo.Data.Forms.Wunde.Wundbeschreibungen.Parser, new[]{ "ReasonId", "ObjectId", "Wunden", "Changed", "Anleitung", "Abschlussbericht", "Version", "ChangedAnleitung", "Previous", "Html", "Date", "DiffOperations" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, })
        }));
  }
  #endregion
}
#endregion Static file descriptor bootstrap
}
#endregion Designer generated code
