/*
 * A one-method contract for showing a text message; the implementer decides how it appears.
 */
using System;

namespace ToolManagement.Common
{
    public interface IShowToast
    {
        void ShowToast(String message);
    }
}
