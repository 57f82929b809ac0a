/*
 * Lets a view model request adding a form through an async int callback.
 */
using System;
using System.Threading.Tasks;

namespace Telbezo.Data.Forms;

public interface IFormVMWithFormAction
{
    Func<int, Task> RequestAddForm { get; set; }
}
