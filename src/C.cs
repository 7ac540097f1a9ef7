using System;
using Xamarin.Forms;

namespace ToolManagement
{
    public static class C
    {
        /// <summary>
        /// The company server. The query string is appended straight onto it, so it ends where one
        /// begins. MELLAVIO_SERVER_URL points it at another server.
        /// </summary>
        public static string MellavioServerUrl { get; set; } = Environment.GetEnvironmentVariable("MELLAVIO_SERVER_URL") ?? "http://127.0.0.1:5080/?";

        public static class Colors
        {
            public static readonly Color ErrorCollor = Color.FromHex("#C62828");
            public static readonly Color PrimaryCollor = Color.FromHex("#1565C0");
        }
    }
}
