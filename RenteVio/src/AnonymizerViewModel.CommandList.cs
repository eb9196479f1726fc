/*
 * Yields the window's five commands in a fixed order: Load, Run, Setting, Version, Clear. Being an
 * iterator, it reads each property only when enumerated.
 */
using System.Collections.Generic;

using BelmeLor.UI.Common.ViewModel;

using CommunityToolkit.Mvvm.Input;

public sealed partial class AnonymizerViewModel : WindowViewModelBase {
    private IEnumerable<RelayCommand> GetCommands() {
        yield return this.LoadCommand;
        yield return this.RunCommand;
        yield return this.SettingCommand;
        yield return this.VersionCommand;
        yield return this.ClearCommand;
    }
}
