using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.ComponentModel;
using MvvmValidation;

namespace BelmeLor.UI.Common.ViewModel;

/// <summary>
/// Base of the view models with validation rules: the rules are added to Validator by target name,
/// TryValidate runs them, and the errors reach the bindings through INotifyDataErrorInfo.
/// </summary>
public abstract class ValidatableViewModelBase : ObservableObject, INotifyDataErrorInfo
{
    private Dictionary<string, List<string>> _errors = new();

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    protected ValidationHelper Validator { get; } = new();

    public bool HasErrors => _errors.Count > 0;

    public IEnumerable GetErrors(string propertyName)
    {
        return propertyName != null && _errors.TryGetValue(propertyName, out List<string> errors) ? errors : Array.Empty<string>();
    }

    /// <summary>
    /// Sets the field and raises the change under the property's own name; the display name is the
    /// property's label for the user and is not the name bindings listen to.
    /// </summary>
    protected bool SetProperty<T>(ref T field, T value, string displayName, [CallerMemberName] string propertyName = null)
    {
        return base.SetProperty(ref field, value, propertyName);
    }

    /// <summary>
    /// Runs every rule and publishes the errors; ErrorsChanged is raised for each target whose errors
    /// changed.
    /// </summary>
    protected ValidationResult TryValidate()
    {
        ValidationResult result = Validator.ValidateAll();
        Dictionary<string, List<string>> errors = result.ErrorList
            .GroupBy(error => error.Target)
            .ToDictionary(group => group.Key, group => group.Select(error => error.ErrorText).ToList());

        List<string> changedTargets = _errors.Keys.Union(errors.Keys)
            .Where(target => !_errors.TryGetValue(target, out List<string> before)
                || !errors.TryGetValue(target, out List<string> after)
                || !before.SequenceEqual(after))
            .ToList();

        _errors = errors;
        foreach (string target in changedTargets)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(target));
        }

        if (changedTargets.Count > 0)
        {
            OnPropertyChanged(nameof(HasErrors));
        }

        return result;
    }
}
