/*
 * Wraps one planned signing task and the signing message that documents it, if there is one, and
 * presents both as a single schedule item. Date, span, sign code and cause come from the message
 * where it supplies them and otherwise from the schedule. The keyword works the other way round
 * and prefers the schedule. None of these values are stored; each is computed on read, so both
 * setters raise change notifications for the derived properties they affect.
 */
using System.Runtime.CompilerServices;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;

namespace Telbezo.Infrastructure.Care.Documentation;

/// <summary>
/// Container für Dokumentationsnachrichten, die einen Plan-Task repräsentieren
/// </summary>
public class SigningScheduleMessageContainer : DocumentationMessageContainer, IScheduleItem
{
    private SigningSchedule _signingSchedule;
    private SigningMessage _message;
    private bool _showTaskNote = false;

    public bool ShowTaskNote
    {
        get => _showTaskNote;
        set
        {
            if (_showTaskNote != value)
            {
                _showTaskNote = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Raising the SigningSchedule notification also runs the override below, which raises IsToDo
    /// and SignCode a second time.
    /// </summary>
    public SigningSchedule SigningSchedule
    {
        get => _signingSchedule;
        set
        {
            if (_signingSchedule == value) return;
            _signingSchedule = value;
            OnPropertyChanged(nameof(Date));
            OnPropertyChanged(nameof(Span));
            OnPropertyChanged(nameof(Keyword));
            OnPropertyChanged(nameof(Text));
            OnPropertyChanged(nameof(Cause));
            OnPropertyChanged(nameof(SigningSchedule));
            OnPropertyChanged(nameof(IsToDo));
            OnPropertyChanged(nameof(SignCode));
        }
    }

    public override SigningMessage Message
    {
        get => _message;
        set
        {
            // Equals also handles null on either side, so assigning null twice raises nothing.
            if (Equals(_message, value)) return;
            _message = value;
            OnPropertyChanged(nameof(IsToDo));
            OnPropertyChanged(nameof(Date));
            OnPropertyChanged(nameof(Span));
            OnPropertyChanged(nameof(Keyword));
            OnPropertyChanged(nameof(SignCode));
            OnPropertyChanged(nameof(Cause));
            OnPropertyChanged(nameof(Message));
        }
    }

    /// <summary>
    /// Ist das eine ToDo-Aufgabe. Also nur auf Plan noch auf dem Zettel, aber noch nicht erbracht.
    /// </summary>
    public bool IsToDo => Message == null && SigningSchedule != null && SigningSchedule.TaskToken == null;

    public override LocalDate Date => GetDate();

    public override TimeSpan Span => GetSpan();

    public override string Keyword => GetKeyword();

    public string Text => SigningScheduleHelper.GetText(SigningSchedule);

    /// <summary>
    /// Prefers the message's value and then the schedule's; with neither set, the enum default is
    /// returned.
    /// </summary>
    public override SignCode SignCode => Message?.GetSignCode() ?? SigningSchedule?.SignCode ?? default;

    public override Cause Cause => Message?.GetCause() ?? SigningSchedule?.Cause ?? default;

    public override IEnumerable<IDocumentationMessage> GetDocumentationMessages()
    {
        if (Message != null) yield return Message;
    }

    /// <summary>
    /// At least one of SigningSchedule and Message must be set, because the message branch calls
    /// GetKeyword without a null check.
    /// </summary>
    private string GetKeyword() => SigningSchedule != null ? SigningSchedule.Keyword : Message.GetKeyword();

    /// <summary>
    /// Liefert das Datum des Tasks.
    /// </summary>
    private LocalDate GetDate()
    {
        var message = this.Message;
        var beginn = this.SigningSchedule;

        // Only the three listed message types carry their own date. Any other message, or no
        // message, falls back to the schedule date, or to LocalDate.MinValue when there is no
        // schedule.
        return message switch
        {
            SigningMessageAdditionalTaskToken additionalTaskToken => additionalTaskToken.GetDate(),
            SigningMessageAdditionalPlaned additionalPlaned => additionalPlaned.GetDate(),
            SigningMessageSetDone setDone => setDone.GetDate(),
            _ => beginn != null ? beginn.Date : LocalDate.MinValue,
        };
    }

    /// <summary>
    /// Bestimmt die Dauer des Tasks.
    /// </summary>
    private TimeSpan GetSpan()
    {
        TimeSpan span = TimeSpan.Zero;

        // Sources are tried in this order: the message's data collection, then the data collection
        // of the schedule's task token, then the schedule's planned span. Once a data collection
        // is found its result is final, so a missing or invalid entry gives zero rather than the
        // planned span.
        if (Message is IDocumentationMessageWithDataCollection dataCollectionMessage)
        {
            if (TryGetSpanFromDataCollection(dataCollectionMessage.DataCollection, out span)) return span;
            return TimeSpan.Zero;
        }

        if (SigningSchedule?.TaskToken != null)
        {
            if (TryGetSpanFromDataCollection(SigningSchedule.TaskToken.DataCollection, out span)) return span;
            return TimeSpan.Zero;
        }

        if (SigningSchedule != null)
        {
            span = SigningSchedule.Span;
        }

        return span;
    }

    static internal bool TryGetSpanFromDataCollection(IDictionary<string, string> dc, out TimeSpan span)
    {
        // The value is read as whole minutes: "15" gives 15 minutes. A missing key, "0", "-5" or
        // "abc" give false and zero.
        if (dc.TryGetValue("Span", out var value) && int.TryParse(value, out var minutes) && minutes > 0)
        {
            span = TimeSpan.FromMinutes(minutes);
            return true;
        }

        span = TimeSpan.Zero;
        return false;
    }

    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        if (propertyName == nameof(SigningSchedule))
        {
            OnPropertyChanged(nameof(IsToDo));
            OnPropertyChanged(nameof(SignCode));
        }
    }
}
