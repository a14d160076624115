// Plays the phone: starts apitankmain on a stand-in device (Android.Host.Device), reads one command a
// line from standard input and prints what the phone shows.
using System;

var device = new Android.Host.Device(typeof(apitankmain.MainActivity).Assembly);
int shown = 0;
void PrintShown()
{
    for (; shown < device.Shown.Count; shown++)
    {
        Console.WriteLine(device.Shown[shown]);
    }
}

device.Launch();
PrintShown();
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    string command = words.Length > 0 ? words[0] : "";
    string first = words.Length > 1 ? words[1] : null;
    string rest = words.Length > 2 ? words[2] : null;
    try
    {
        switch (command)
        {
            case "":
                break;
            case "show":
                Console.WriteLine(device.Screen());
                break;
            case "type" when first != null:
                device.Type(first, rest);
                break;
            case "pick" when first != null && int.TryParse(rest, out int item):
                device.Pick(first, item);
                break;
            case "tab" when int.TryParse(first, out int tab):
                device.Tab(tab);
                break;
            case "menu" when first != null:
                device.Menu(first);
                break;
            case "set" when rest != null:
                device.Set(first, rest);
                break;
            case "ok":
                device.Ok();
                break;
            case "back":
                device.Back();
                break;
            case "restart":
                device.Restart();
                break;
            default:
                Console.WriteLine("unknown command: " + line.Trim() + " (show, type ID [TEXT], pick ID N, tab N, menu ID, set KEY VALUE, ok, back, restart)");
                break;
        }
    }
    catch (ArgumentException e)
    {
        Console.WriteLine(e.Message);
    }
    PrintShown();
}
device.Close();
PrintShown();
