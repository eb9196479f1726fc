// Stand-in for MvvmValidation (package MvvmValidation, not served here): ValidationHelper keeps validation
// rules by target name and runs them; RuleResult and ValidationResult carry what they found.
using System;
using System.Collections.Generic;

namespace MvvmValidation;

public class ValidationHelper
{
    private readonly List<(string Target, Func<RuleResult> Rule)> _rules = new();

    public void AddRule(string targetName, Func<RuleResult> validateDelegate)
    {
        _rules.Add((targetName, validateDelegate));
    }

    /// <summary>
    /// Runs every rule; each failed one adds its errors under its target.
    /// </summary>
    public ValidationResult ValidateAll()
    {
        ValidationResult result = new();
        foreach ((string target, Func<RuleResult> rule) in _rules)
        {
            RuleResult ruleResult = rule();
            foreach (string error in ruleResult.Errors)
            {
                result.ErrorList.Add(new ValidationError(target, error));
            }
        }

        return result;
    }
}

public class RuleResult
{
    private readonly List<string> _errors = new();

    public bool IsValid => _errors.Count == 0;

    public IEnumerable<string> Errors => _errors;

    public static RuleResult Valid() => new();

    public static RuleResult Invalid(string error)
    {
        RuleResult result = new();
        result._errors.Add(error);
        return result;
    }

    public static RuleResult Assert(bool condition, string errorMessage) => condition ? Valid() : Invalid(errorMessage);
}

public class ValidationResult
{
    public List<ValidationError> ErrorList { get; } = new();

    public bool IsValid => ErrorList.Count == 0;
}

public class ValidationError
{
    public ValidationError(string target, string errorText)
    {
        Target = target;
        ErrorText = errorText;
    }

    public string Target { get; }

    public string ErrorText { get; }
}
