/*
 * A non-visual WPF element that validates three password boxes bound to it: User, Pwd and Confirm.
 * Assigning each box hooks its LostFocus event, and every focus loss reruns EvalStatus over all
 * three. EvalStatus marks an empty User or Pwd box, and a Confirm box whose text differs from Pwd,
 * with the validation brush. It restores the saved border brush once the fault is gone and writes
 * the combined result to IsValid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Security;

public class PasswordValidator : FrameworkElement
{
    public static readonly DependencyProperty UserProperty = DependencyProperty.Register("User", typeof(PasswordBox), typeof(PasswordValidator), new PropertyMetadata(UserChanged));

    public static readonly DependencyProperty PwdProperty = DependencyProperty.Register("Pwd", typeof(PasswordBox), typeof(PasswordValidator), new PropertyMetadata(PwdChanged));

    public static readonly DependencyProperty ConfirmProperty = DependencyProperty.Register("Confirm", typeof(PasswordBox), typeof(PasswordValidator), new PropertyMetadata(ConfirmChanged));

    /// <summary>
    /// Registered under the name "IsValid", which is the name bindings use, not the field's name.
    /// </summary>
    public static readonly DependencyProperty IsPasswordConfirmedProperty = DependencyProperty.Register("IsValid", typeof(bool), typeof(PasswordValidator), new PropertyMetadata(false));

    /// <summary>
    /// Each holds a box's original border brush while that box is marked; null means the box shows
    /// its own brush.
    /// </summary>
    private Brush _oldBrushPwd;

    private Brush _oldBrushConfirm;

    private Brush _oldBrushUser;

    public bool IsValid
    {
        get
        {
            return (bool)GetValue(IsPasswordConfirmedProperty);
        }
        set
        {
            SetValue(IsPasswordConfirmedProperty, value);
        }
    }

    public PasswordBox Pwd
    {
        get
        {
            return (PasswordBox)GetValue(PwdProperty);
        }
        set
        {
            SetValue(PwdProperty, value);
        }
    }

    public PasswordBox Confirm
    {
        get
        {
            return (PasswordBox)GetValue(ConfirmProperty);
        }
        set
        {
            SetValue(ConfirmProperty, value);
        }
    }

    public PasswordBox User
    {
        get
        {
            return (PasswordBox)GetValue(UserProperty);
        }
        set
        {
            SetValue(UserProperty, value);
        }
    }

    private static void UserChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        PasswordValidator pv = (PasswordValidator)d;
        // Hooks the newly assigned box; the handler reads whatever boxes are set at the time it
        // runs.
        pv.User.LostFocus += delegate
        {
            pv.EvalStatus();
        };
    }

    private static void PwdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        PasswordValidator pv = (PasswordValidator)d;
        pv.Pwd.LostFocus += delegate
        {
            pv.EvalStatus();
        };
    }

    private static void ConfirmChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        PasswordValidator pv = (PasswordValidator)d;
        pv.Confirm.LostFocus += delegate
        {
            pv.EvalStatus();
        };
    }

    private void EvalStatus()
    {
        // Stays false unless all three boxes are set, so a partly wired validator always reports
        // invalid.
        bool isValid = false;
        if (User != null && Pwd != null && Confirm != null)
        {
            isValid = true;
            if (User.SecurePassword.Length == 0)
            {
                // ??= keeps the first saved brush, so repeated failures do not overwrite it with
                // the validation brush.
                _oldBrushUser ??= User.BorderBrush;
                User.BorderBrush = (Brush)TelbezoColors.ControlsValidationBrush;
                isValid = false;
            }
            else if (_oldBrushUser != null)
            {
                User.BorderBrush = _oldBrushUser;
                _oldBrushUser = null;
            }
            if (Pwd.SecurePassword.Length == 0)
            {
                _oldBrushPwd ??= Pwd.BorderBrush;
                Pwd.BorderBrush = (Brush)TelbezoColors.ControlsValidationBrush;
                isValid = false;
            }
            else if (_oldBrushPwd != null)
            {
                Pwd.BorderBrush = _oldBrushPwd;
                _oldBrushPwd = null;
            }
            // Compares plain text; two empty boxes match, but an empty Pwd has already made the
            // result false above.
            if (Pwd.Password != Confirm.Password)
            {
                _oldBrushConfirm ??= Confirm.BorderBrush;
                Confirm.BorderBrush = (Brush)TelbezoColors.ControlsValidationBrush;
                isValid = false;
            }
            else if (_oldBrushConfirm != null)
            {
                Confirm.BorderBrush = _oldBrushConfirm;
                _oldBrushConfirm = null;
            }
        }
        IsValid = isValid;
    }
}
