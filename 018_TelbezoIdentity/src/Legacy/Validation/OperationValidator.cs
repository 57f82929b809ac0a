/*
 * Keeps an ordered list of rule delegates for each operation name. It runs them against a
 * ValidationContext that carries the target instance, the operation name and positional arguments.
 * Check stops at the first invalid result. It reports valid when no rules exist or all pass.
 */
namespace Telbezo.Identity.Legacy.Validation;

public class OperationValidator {
    private readonly Dictionary<string, List<Func<ValidationContext, ValidationResult>>> _registry = [];

    /// <summary>
    /// Duplicates are kept, so a delegate registered twice runs twice.
    /// </summary>
    public void Register(string operation, Func<ValidationContext, ValidationResult> validate) {
        if (!_registry.ContainsKey(operation))
            _registry.Add(operation, []);

        _registry[operation].Add(validate);
    }

    /// <summary>
    /// Returns either the first failure or the result of the final rule. An unregistered operation
    /// gets a new valid result.
    /// </summary>
    public ValidationResult Check(ValidationContext context) {
        ValidationResult? result = null;

        if (_registry.ContainsKey(context.Operation)) {
            foreach (var validate in _registry[context.Operation]) {
                result = validate(context);

                if (!result.IsValid)
                    break;
            }
        }

        return result ?? ValidationResult.CreateValid();
    }
}

public class ValidationContext(object instance, string operation, params object[] arguments) {
    public object Instance { get; private set; } = instance;
    public string Operation { get; private set; } = operation;
    public object[] Arguments { get; private set; } = arguments;
}

/// <summary>
/// The constructor is private, so instances come only from the two factories. Message stays null on
/// valid results.
/// </summary>
public class ValidationResult {
    public bool IsValid { get; private set; } = true;
    private ValidationResult() {
    }

    public string? Message { get; private set; }

    public static ValidationResult CreateValid() {
        return new ValidationResult { IsValid = true };
    }

    public static ValidationResult CreateInvalid(string message) {
        return new ValidationResult { IsValid = false, Message = message };
    }
}
