/*
 * Contract for loading data into a component of type T asynchronously.
 */
namespace Telbezo.Data.Views.Components;

public interface IComponentDataFiller<T> 
{ 
    Task Fill(T component); 
}
