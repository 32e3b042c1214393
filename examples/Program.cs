// The example start: the host's part. It loads the run scene, then takes the player's commands
// from standard input, one a line: start, a, d, w, s, wait SECONDS, click NAME (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Runner.Load("Run", RunScene.Build);
        // Commands are read until standard input ends, when ReadLine gives null, and each line is
        // handled on its own.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // RemoveEmptyEntries lets several spaces separate words and turns a blank line into no
            // words, which is then skipped; any word after the second is ignored.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (words.Length > 0)
                    Do(words[0], words.Length > 1 ? words[1] : null);
            }
            catch (Exception e)
            {
                // A failing line is printed and the loop goes on. For example, wait with no number
                // makes float.Parse throw on null.
                Console.WriteLine("error: " + e);
            }
        }
    }

    static void Do(string command, string argument)
    {
        switch (command)
        {
            case "start":
                Run_GameManger.startGame = true;
                break;
            case "a":
            case "d":
            case "w":
            case "s":
                // Parsing with ignoreCase maps the lower-case command to its KeyCode, so a gives
                // KeyCode.A.
                Runner.Press(Enum.Parse<KeyCode>(command, true));
                break;
            case "wait":
                // The invariant culture makes wait 0.5 read the same under any locale.
                Runner.Run(float.Parse(argument, CultureInfo.InvariantCulture));
                Console.WriteLine(Status());
                break;
            case "click":
                if (!Runner.Click(argument))
                    Console.WriteLine("no shown button " + argument);
                break;
            default:
                Console.WriteLine("unknown command " + command);
                break;
        }
    }

    static string Status()
    {
        var gameManger = Run_GameManger.instance;
        var player = gameManger.getPlayer;
        var position = player.transform.position;
        var props = Enum.GetValues<Run_PropsType>().Where(player.HaveProps);
        return FormattableString.Invariant($"{gameManger.gameStatus} x={Round(position.x)} y={Round(position.y)} z={Round(position.z)} score={gameManger.getGamingData.getScore} gold={gameManger.getGamingData.getGold} props={string.Join(",", props)} playerGold={PlayerDataManger.inter.gold}");
    }

    // Two decimals, and no "-0.00" for a hair below zero.
    static string Round(float value)
    {
        // Adding 0f turns a negative zero into positive zero: MathF.Round(-0.004f, 2) is -0, and
        // -0 + 0 is +0, which formats as 0.00.
        return (MathF.Round(value, 2) + 0f).ToString("0.00", CultureInfo.InvariantCulture);
    }
}
