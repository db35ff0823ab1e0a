using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace EasyDrive.Gen2Service.ViewModels
{
    /// <summary>
    /// A view model whose diffable properties SetupDiffableProperties fills and DifferencesService
    /// pushes through PushAction.
    /// </summary>
    public interface IDiffablePropertyContainer
    {
        Dictionary<string, DisplayNameAndToolTip> PropertyDisplayNamesDictionary { get; }

        ConcurrentBag<IDiffableProperty> DiffableProperties { get; set; }

        Func<bool> PushAction { get; }

        void RaisePropertyChanged(string propertyName);
    }
}
