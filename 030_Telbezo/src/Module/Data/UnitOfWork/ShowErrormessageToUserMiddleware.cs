/*
 * Pipeline middleware that lets the rest of the chain run first and, when a query or command
 * failed, asks the user through the UiDispatcher singleton whether to end the program. The
 * shutdown action runs when the answer is not No_Cancel_2, or when no answer comes within 30
 * seconds. With no dispatcher, nothing is shown. The context's result is not changed here.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Telbezo.Data.Cqrs;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Module.Data.Services;

namespace Telbezo.Module.Data.UnitOfWork
{
    class ShowErrormessageToUserMiddleware : ICmdQryMiddleware
    {
        private Func<IDialogManager> dialogManagerFactory;
        Action onShutdown;

        public ShowErrormessageToUserMiddleware(Func<IDialogManager> dialogManagerFactory, Action onShutdown)
        {
            this.dialogManagerFactory = dialogManagerFactory;
            this.onShutdown = onShutdown;
        }

        public async Task Invoke(ICmdQryContext context, CmdQryRequestDelegate next)
        {
            await next(context);

            // A failed query or command with a null or empty error message shows "failed!"; a
            // success or any other context type yields an empty string and no dialog.
            string message = context switch
            {
                QryContext {IsSuccess: false} qryContext   => !string.IsNullOrEmpty(qryContext.Response?.ErrorMessage)   ? qryContext.Response.ErrorMessage   : "failed!",
                CmdContext {IsSuccess: false} cmdContext => !string.IsNullOrEmpty(cmdContext.Response?.ErrorMessage) ? cmdContext.Response.ErrorMessage : "failed!",
                _                       => string.Empty
            };

            if (!string.IsNullOrEmpty(message))
            {
                if(UiDispatcher.Singleton is {} dispatcher)
                    await dispatcher.Invoke(async () =>
                    {
                        var dialog = $"Es gab einen Fehler.{Environment.NewLine}{Environment.NewLine} {message}.{Environment.NewLine}{Environment.NewLine} Soll das Programm jetzt beendet werden?";
                        CancellationTokenSource cts = new CancellationTokenSource();
                        // If the dialog has not returned within 30 s, cts is not yet cancelled and
                        // the shutdown action runs. The continuation also runs when the delay is
                        // cancelled, which is why it checks IsCancellationRequested.
                        var t = Task.Delay(30000, cts.Token).ContinueWith(x =>
                        {
                            if (!cts.IsCancellationRequested)
                            {
                                onShutdown?.Invoke();
                            }
                        });

                        var result = await dialogManagerFactory().ShowMessageAsync(dialog, DialogResults.YesNo, null);
                        cts.Cancel();
                        // Any answer other than No_Cancel_2 shuts down; after a dialog that
                        // outlasted the 30 s, this runs the action a second time.
                        if (result != DialogResult.No_Cancel_2)
                        {
                            onShutdown?.Invoke();
                        }
                    });
            }
        }
    }
}
