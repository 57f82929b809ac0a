/*
 * Named content shown as a screen decoration; the action variant adds a command object.
 */
namespace Telbezo.Infrastructure;
public interface IScreenDecoration
{
  // ReSharper disable once UnusedMemberInSuper.Global
  String Name { get; }
  Object Content { get; }
}
public interface IScreenDecorationForAction : IScreenDecoration
{
  Object ActionCommand { get; }
}
