/*
 * Caches one subject's settings as a map from key to bytes, read either as protobuf messages or as
 * UTF-8 strings. Getters drop the cache once it is older than 15 minutes and reload it through
 * Load, which runs under an async lock. Setters change the cached map, then send a
 * SetSettingsCommand. A null subjectId is passed through unchanged to both the query and the
 * command.
 */
using Google.Protobuf;
using Telbezo.Common;
using Telbezo.Utils;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Session;

namespace Telbezo.Data.Settings;

public class DbSettingsProvider : IDbSettingsProvider
{
  public DbSettingsProvider(ICmdQryEngine cmdQryEngine, Uid subjectId = null)
  {
    this.cmdQryEngine = cmdQryEngine;
    this.subjectId = subjectId;
  }

  public DbSettingsProvider(ICmdQryEngine cmdQryEngine) : this(cmdQryEngine, null)
  {
  }

  public async Task<T> GetSettings<T>(string key) where T : IMessage, new()
  {
    // _lastUpdated starts at DateTime.MinValue, so the first call always loads.
    if (_lastUpdated < DateTime.Now.AddMinutes(-15))
    {
      _data = null;
    }

    if (_data == null)
    {
      await Load();
    }

    // A missing key, or a load that left _data null, yields a fresh default message rather than
    // null.
    T x = new T();
    if (_data?.Values.ContainsKey(key) == true)
    {
      x.MergeFrom(_data.Values[key]);
      return x;
    }
    return x;
  }

  public async Task SetSettings<T>(string key, T value) where T : IMessage, new()
  {
    // This overload reloads every time, without the age check, before editing the map.
    await Load();
    if (_data == null)
    {
      _data = new();
    }

    var cmd = new SetSettingsCommand { SubjectId = subjectId };
    if (value == null)
    {
      _data.Values.Remove(key);
      // Sends an empty ByteString for the key so the removal is sent along with the command.
      cmd.Values.Add(key, ByteString.Empty);
    }
    else
    {
      if (!_data.Values.ContainsKey(key))
      {
        _data.Values.Add(key, value.ToByteString());
      }
      else
      {
        _data.Values[key] = value.ToByteString();
      }
      // Only this one key is sent, unlike the string overload.
      cmd.Values.Add(key, _data.Values[key]);
    }
    await cmdQryEngine.ExecuteAsync(cmd);
  }

  public async Task<string> GetValue(string key)
  {
    if (_lastUpdated < DateTime.Now.AddMinutes(-15))
    {
      _data = null;
    }

    if (_data == null)
    {
      await Load();
    }

    string value = string.Empty;
    if (_data?.Values.ContainsKey(key) == true)
    {
      value = _data.Values[key].ToStringUtf8();
      return value;
    }
    return value;
  }

  public async Task SetSettings(string key, string value)
  {
    if (_lastUpdated < DateTime.Now.AddMinutes(-15))
    {
      _data = null;
    }

    if (_data == null)
    {
      await Load();
    }

    if (_data == null)
    {
      _data = new();
    }

    // changed becomes false when removing an absent key or when the new bytes equal the stored
    // ones, and then no command is sent. For example, setting "x" to its current value is a no-op.
    bool changed = true;
    if (string.IsNullOrEmpty(value))
    {
      changed = _data.Values.Remove(key);
    }
    else if (!_data.Values.ContainsKey(key))
    {
      _data.Values.Add(key, ByteString.CopyFromUtf8(value));
    }
    else
    {
      ByteString bs = ByteString.CopyFromUtf8(value);
      changed = !bs.SequenceEqual(_data.Values[key]);
      if (changed)
      {
        _data.Values[key] = bs;
      }
    }

    if (changed)
    {
      // Unlike the typed overload, this sends every non-empty value in key order.
      var cmd = new SetSettingsCommand { SubjectId = subjectId };
      // Removed keys are simply absent from the full set that is sent.
      foreach (var pair in _data.Values.Where(x => x.Value.Length > 0).OrderBy(x => x.Key))
      {
        cmd.Values.Add(pair.Key, pair.Value);
      }
      await cmdQryEngine.ExecuteAsync(cmd);
    }
  }

  private async Task Load()
  {
    // The lock serializes concurrent loads. Callers test _data outside it, so two loads may still
    // run one after the other.
    using (await _asyncLock.LockAsync())
    {
      var cmd = new GetSettingsQuery { SubjectId = subjectId };
      _data = await cmdQryEngine.QueryOneEx<GetSettingsResult>(cmd);
      _lastUpdated = DateTime.Now;
    }
  }

  private GetSettingsResult _data;
  private readonly Telbezo.Data.Cqrs.ICmdQryEngine cmdQryEngine;
  private readonly Uid subjectId;
  private readonly AsyncLock _asyncLock = new AsyncLock();
  private DateTime _lastUpdated = DateTime.MinValue;
}
