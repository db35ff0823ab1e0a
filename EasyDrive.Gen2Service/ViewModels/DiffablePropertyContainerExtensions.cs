/*
 * Gives each public property of a container whose type implements IDiffableProperty a new
 * instance, names it after the property, and copies its display name and tooltip from the
 * container's lookup. Change events from each instance are forwarded to the container. The full
 * set is then stored on the container and registered with the differences service.
 */
using EasyDrive.Gen2Service.ViewModels;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace EasyDrive.Gen2Service.ViewModels
{
    public static class DiffablePropertyContainerExtensions
    {
        public static void SetupDiffableProperties(this IDiffablePropertyContainer container, EasyDrive.Gen2Service.Services.DifferencesService differenceService)
        {
            Type iDiffablePropertyType = typeof(IDiffableProperty);
            var differenceProperties = container.GetType().GetProperties().Where(prop => iDiffablePropertyType.IsAssignableFrom(prop.PropertyType));
            var diffableProperties = new ConcurrentBag<IDiffableProperty>();
            foreach (PropertyInfo p in differenceProperties)
            {
                // The property type must be a concrete class with a public parameterless
                // constructor, or this call throws.
                IDiffableProperty instance = (IDiffableProperty)Activator.CreateInstance(p.PropertyType);
                instance.PropertyName = p.Name;
                // setup from Container
                var displayInfo = container.PropertyDisplayNamesDictionary[instance.PropertyName];
                instance.DisplayName = displayInfo.DisplayName;
                instance.ToolTip = displayInfo.ToolTip;

                p.SetValue(container, instance, null);
                // Every "Diffable" in the name is removed, so "DiffableSpeed" raises a change
                // notification for "Speed".
                instance.PropertyChanged += (sender, args) => { container.RaisePropertyChanged(instance.PropertyName.Replace("Diffable", "")); };
                diffableProperties.Add(instance);
            }
            container.DiffableProperties = diffableProperties;
            // Registration comes only after every property is created and assigned.
            differenceService.RegisterProperties(diffableProperties, container);
        }
    }
}
