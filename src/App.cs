/*
 * Starts the app on MainPage and gives every caller of Database the same LocalStorage over
 * RalneLio.db3 in the local application data folder, creating it on first use.
 */
using System;
using System.IO;
using RalneLio.Data;
using Xamarin.Forms;

namespace RalneLio
{
    public class App : Application
    {
        static LocalStorage database;

        public static LocalStorage Database
        {
            get
            {
                if (database == null)
                {
                    database = new LocalStorage(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RalneLio.db3"));
                }
                return database;
            }
        }

        public App()
        {
            MainPage = new MainPage();
        }
    }
}
