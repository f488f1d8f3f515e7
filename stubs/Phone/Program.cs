// The stand-in phone as a console program: starts the app and reads what the person does, one
// command a line, printing the screen after each.
//
// Usage:
//   GARBEREX_DATA_DIR=/some/folder GARBEREX_API_URL=http://127.0.0.1:5000/ \
//   GARBEREX_GALLERY_FILE=/some/photo.jpg dotnet run --project stubs/Phone
// Settings (environment variables):
//   GARBEREX_DATA_DIR      the app's data folder (database, properties, PDFs, "printed", "outbox");
//                          default: garbeRex.Thyroid under the user's local data folder
//   GARBEREX_API_URL       the back end's address (read by the app's AppConfig)
//   GARBEREX_GALLERY_FILE  the photo the gallery picker returns (read by the Plugin.Media stand-in);
//                          unset: the picker is cancelled
// Commands:
//   tap N            tap element N (button, row, check box, switch, radio button, tap gesture);
//                    instead of N, a text on the element's line also does (tap <RightIcon>)
//   type N text      type into element N (entry, editor, search bar; date picker: yyyy-MM-dd)
//   pick N option    pick an option of picker N by its text
//   back             the hardware back button
//   offline | online the network switch
//   screen           print the screen again
//   quit
// A dialog with two buttons waits for an answer: yes / no, or a button's text.
using System;
using System.Text;

namespace StandInPhone
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            var phone = new Phone(Console.Out)
            {
                ThrowOnAppError = false,
                AskUser = prompt =>
                {
                    Console.Write($"{prompt} > ");
                    var answer = Console.ReadLine();
                    if (!Echoed) Console.WriteLine(answer);
                    return answer;
                },
            };
            string printed = null;
            var printedNow = false;
            void Print(bool always)
            {
                var screen = phone.Screen;
                if (screen != printed) Console.Write(screen);
                else if (always && !printedNow) Console.WriteLine("[phone] (the screen is unchanged)");
                printedNow |= screen != printed;
                printed = screen;
            }
            phone.PageShown += _ => Print(false);
            phone.Start();
            Print(false);
            while (true)
            {
                Console.Write("> ");
                var line = Console.ReadLine();
                if (line == null) return 0;
                line = line.Trim();
                if (line.Length == 0) continue;
                if (!Echoed) Console.WriteLine(line);
                var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                printedNow = false;
                try
                {
                    switch (parts[0].ToLowerInvariant())
                    {
                        case "quit":
                        case "exit":
                            return 0;
                        case "tap":
                            phone.Tap(Target(phone, line.Substring(3).Trim()));
                            break;
                        case "type":
                            phone.Type(Target(phone, parts.Length > 1 ? parts[1] : ""), parts.Length > 2 ? parts[2] : "");
                            break;
                        case "pick":
                            phone.Pick(Target(phone, parts.Length > 1 ? parts[1] : ""), parts.Length > 2 ? parts[2] : "");
                            break;
                        case "back":
                            phone.Back();
                            break;
                        case "offline":
                            phone.SetOnline(false);
                            break;
                        case "online":
                            phone.SetOnline(true);
                            break;
                        case "screen":
                            printed = null;
                            break;
                        default:
                            Console.WriteLine("commands: tap N | type N text | pick N option | back | offline | online | screen | quit");
                            continue;
                    }
                }
                catch (Exception exception)
                {
                    Console.WriteLine($"[phone] {exception.Message}");
                }
                Print(true);
            }
        }

        /// <summary>With input from a terminal the command is on screen already; from a pipe it is echoed.</summary>
        private static bool Echoed => !Console.IsInputRedirected;

        /// <summary>An element number, or else a text on its line (for tap, the rest of the line; for type and pick, one word).</summary>
        private static int Target(Phone phone, string target)
        {
            if (int.TryParse(target, out var index)) return index;
            if (target.Length == 0) throw new FormatException("which element? give its number");
            index = phone.IndexOf(target);
            if (index < 0) throw new FormatException($"nothing on the screen says \"{target}\"");
            return index;
        }
    }
}
