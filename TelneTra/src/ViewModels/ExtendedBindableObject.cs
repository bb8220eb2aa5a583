using System;
using System.Linq.Expressions;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    /// <summary>
    /// Bindable base that raises PropertyChanged for the property named by an expression.
    /// </summary>
    public class ExtendedBindableObject : BindableObject
    {
        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(((MemberExpression)property.Body).Member.Name);
        }
    }
}
