using System;
using UnityEngine;

namespace Play
{
    /// <summary>
    /// The start: builds the game scene and plays it from typed lines on stdin (or a piped file).
    /// Options: --alt (alternative controls: hold to shoot), --interstitial (a continue is paid by
    /// an interstitial), --config-url URL (where the game config is downloaded from).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var options = new Options();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--alt": options.AlternativeControls = true; break;
                    case "--interstitial": options.InterstitialRewarded = true; break;
                    case "--config-url": options.ConfigUrl = args[++i]; break;
                    default:
                        Console.WriteLine("options: --alt | --interstitial | --config-url URL");
                        return;
                }
            }
            var host = new Host(options).Start();
            Console.WriteLine(Host.Help);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!host.Execute(line)) return;
            }
            PlayerPrefs.Save();
        }
    }
}
