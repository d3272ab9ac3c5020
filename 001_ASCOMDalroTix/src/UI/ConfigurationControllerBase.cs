/*
 * Gives configuration dialog controllers a helper that runs a device command and turns timeout,
 * invalid-operation and argument failures into error message boxes instead of exceptions.
 */
namespace ASCOM.DalroTix.UI
{
    using System;
    using System.Windows.Forms;

    internal class ConfigurationControllerBase : UiControllerStateMachine
    {
        /// <summary>
        /// Only TimeoutException, InvalidOperationException and ArgumentException are caught, each
        /// with its own title and the description; derived types such as
        /// ArgumentOutOfRangeException land in the matching branch, and any other exception reaches
        /// the caller.
        /// </summary>
        protected void SafeCommand(Action action, string description)
        {
            try
            {
                action();
            }
            catch (TimeoutException)
            {
                MessageBox.Show(
                    string.Format("{0} timed out.", description),
                    "Communication failure",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            catch(InvalidOperationException ex)
            {
                MessageBox.Show(
                    string.Format("{0} failed with error\n{1}", description, ex.Message),
                    "Operation Failure",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            catch (ArgumentException ex)
            {
                MessageBox.Show(
                    string.Format("{0} failed because the controller rejected the value provided:\n{1}", description, ex.Message),
                    "Invalid Argument",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
    }
}
