using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Telbezo.Data.Forms;

/// <summary>
/// Base of the form view models: holds the form (Data) and the context it is shown in, and raises
/// PropertyChanged for the views.
/// </summary>
public abstract class FormViewModelBase<T> : IFormVM<T>, INotifyPropertyChanged where T : IForm
{
    public T Data { get; private set; } = default!;

    IForm IFormVM.Data => Data;

    public FormContext Context { get; private set; } = FormContext.Start;

    public event PropertyChangedEventHandler? PropertyChanged;

    protected void RaisePropertyChanged([CallerMemberName] string? propertyName = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    protected virtual Task SetData(FormContext context, T data)
    {
        Context = context;
        Data = data;
        // An empty name tells the views that every property may have changed.
        RaisePropertyChanged(string.Empty);
        return Task.CompletedTask;
    }

    Task IFormVM.SetData(FormContext context, IForm form) => SetData(context, (T)form);

    public virtual Task InitializeEdit() => Task.CompletedTask;

    public virtual void AfterEdit() { }

    /// <summary>
    /// Writes value into the form's property fieldName; true (and PropertyChanged for fieldName)
    /// only when the value changed.
    /// </summary>
    protected bool SetProperty<TValue>(TValue value, [CallerMemberName] string fieldName = "")
    {
        var property = Data.GetType().GetProperty(fieldName)
            ?? throw new ArgumentException($"{typeof(T).Name} has no property {fieldName}", nameof(fieldName));
        if (Equals(property.GetValue(Data), value)) return false;
        property.SetValue(Data, value);
        RaisePropertyChanged(fieldName);
        return true;
    }
}

/// <summary>
/// Base of the view models of messages that are parts of a form rather than forms of their own.
/// </summary>
public abstract class FormViewModelBase0<T> : INotifyPropertyChanged where T : class
{
    public T Data { get; private set; } = default!;

    public event PropertyChangedEventHandler? PropertyChanged;

    protected void RaisePropertyChanged([CallerMemberName] string? propertyName = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    public Task SetData(T data)
    {
        Data = data;
        return Load();
    }

    protected virtual Task Load()
    {
        RaisePropertyChanged(nameof(Data));
        return Task.CompletedTask;
    }

    public virtual void AfterEdit() { }
}
