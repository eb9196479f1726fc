/*
 * Yields the six window commands in a fixed order: OK and Cancel first, then AddNew, Delete, Edit
 * and LodeDefault. The iterator is lazy, so each property is read when enumerated.
 */
using System.Collections.Generic;

using BelmeLor.UI.Common.ViewModel;

using CommunityToolkit.Mvvm.Input;

public sealed partial class AnonymizeSettingsViewModel : WindowViewModelBase {
    private IEnumerable<RelayCommand> GetCommands() {
        yield return this.OKCommand;
        yield return this.CancelCommand;
        yield return this.AddNewCommand;
        yield return this.DeleteCommand;
        yield return this.EditCommand;
        yield return this.LodeDefaultCommand;
    }
}
