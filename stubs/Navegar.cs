// Stand-in for the Navegar navigation library, which no registry here serves: the members that
// RoomControllerUpgrade calls, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Navegar.Libs.Class;
using Navegar.Libs.Interfaces;

namespace Navegar.Libs.Class
{
    /// <summary>
    /// Marks the main view model's property that holds the view model shown.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CurrentViewNavigationAttribute : Attribute
    {
    }
}

namespace Navegar.Libs.Interfaces
{
    public interface INavigationWpf
    {
        T GenerateMainViewModelInstance<T>() where T : class, new();
        T GetMainViewModelInstance<T>() where T : class;
        void NavigateTo<T>(object from, object[] constructorArguments, string functionToLoad, object[] functionArguments, bool newInstance) where T : class;
        bool CanGoBack();
        void GoBack();
    }
}

namespace Navegar.Plateformes.Net.WPF
{
    public class Navigation : INavigationWpf
    {
        private readonly Stack<object> _history = new Stack<object>();
        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();
        private object _mainViewModel;

        public T GenerateMainViewModelInstance<T>() where T : class, new()
        {
            _mainViewModel = new T();
            _history.Clear();
            return (T)_mainViewModel;
        }

        public T GetMainViewModelInstance<T>() where T : class
        {
            return (T)_mainViewModel;
        }

        /// <summary>
        /// Shows T, made through the constructor that the arguments fit (or the last one made when
        /// no new instance is asked), then calls its method functionToLoad, public or not, the
        /// overload chosen by functionArguments. from is kept for GoBack.
        /// </summary>
        public void NavigateTo<T>(object from, object[] constructorArguments, string functionToLoad, object[] functionArguments, bool newInstance) where T : class
        {
            object viewModel;
            if (newInstance || !_instances.TryGetValue(typeof(T), out viewModel))
            {
                viewModel = Activator.CreateInstance(typeof(T), constructorArguments);
                _instances[typeof(T)] = viewModel;
            }

            if (from != null)
            {
                _history.Push(from);
            }

            Show(viewModel);
            if (!string.IsNullOrEmpty(functionToLoad))
            {
                typeof(T).InvokeMember(functionToLoad, BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, viewModel, functionArguments);
            }
        }

        public bool CanGoBack()
        {
            return _history.Count > 0;
        }

        /// <summary>
        /// Shows again the view model that navigated to the current one, as it was left.
        /// </summary>
        public void GoBack()
        {
            Show(_history.Pop());
        }

        private void Show(object viewModel)
        {
            _mainViewModel.GetType().GetProperties()
                .First(p => p.IsDefined(typeof(CurrentViewNavigationAttribute)))
                .SetValue(_mainViewModel, viewModel);
        }
    }
}
