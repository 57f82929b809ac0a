/*
 * Adds helpers for Caliburn.Micro view models that assign a backing field and raise
 * property-change notification only when the value really changes.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Caliburn.Micro;
using Telbezo.Common;

namespace Telbezo.Infrastructure;

public static class PropertyChangedBaseExtensions
{
	public static bool SetProperty<T>(this PropertyChangedBase instance, ref T value, T newValue, [CallerMemberName] string propertyName = null)
	{
		bool result = false;
		// Equal values leave the field untouched, raise no notification and return false.
		if( !CompareHelper.Equals2(value, newValue) )
		{
			value = newValue;
			instance.NotifyOfPropertyChange(propertyName);
			result = true;
		}
		return result;
	}

	public static bool SetProperty<T>(this PropertyChangedBase instance, ref T value, T newValue, Expression<Func<T>> expression)
	{
		// Resolves the property name from the lambda, then defers to the name-based overload.
		string memberName = Reflect.GetProperty(expression).Name;
		return instance.SetProperty(ref value, newValue, memberName);
	}
}
