/*
 * Base for DevToDev analytics events. The constructor derives the event name from the runtime
 * class name, and Send adds common parameters to the stored params before passing them to
 * Analytics.CustomEvent. The extension methods let params be added under an enum name instead of a
 * string.
 */
using System;
using System.Text;
using DevToDev;

public class CustomEvent
{
    protected string _name;
    protected CustomEventParams _eventParams = new CustomEventParams();

    public CustomEvent() { 
        string name = GetType().Name;
        var builder = new StringBuilder();
        foreach (var ch in name)
        {
            if(char.IsUpper(ch) && builder.Length>0)
            {
                builder.Append('_');
            }
            builder.Append(ch);
        }
        // An underscore goes before each capital except the first, then "_Event" is removed:
        // LevelStartEvent becomes Level_Start_Event and then Level_Start.
        _name = builder.ToString().Replace("_Event","");

    }

    public virtual void WriteAndSend()
    {
        Send();
    }

    protected virtual void Send()
    {
        HumanoindIndexConverter.AddCommonParams(_eventParams);
        try
        {

            // Failures are logged with the event name and are not rethrown, so an analytics error
            // does not reach the caller.
            Analytics.CustomEvent(_name, _eventParams);
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogError( _name + "\n" + ex.ToString());
        }
    }

    protected void IndexToHumanoindView(ref int index)
    {
        // Turns a zero-based index into a one-based one, so 0 becomes 1.
        index = index + 1;
    }
}

public static class CustomEventPropertyExtender
{
    public static void AddParam(this CustomEventParams eventParams, CustomEventParamName name, int val)
    {
        // The enum member's name becomes the parameter key.
        eventParams.AddParam(name.ToString(), val);
    }

    public static void AddParam(this CustomEventParams eventParams, CustomEventParamName name, string val)
    {
        eventParams.AddParam(name.ToString(), val);
    }

    public static void AddParam(this CustomEventParams eventParams, CustomEventParamName name, float val)
    {
        eventParams.AddParam(name.ToString(), val);
    }
}
