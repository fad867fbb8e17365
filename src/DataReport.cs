/*
 * Turns analytics values into a small JSON object with LitJson and passes the text, along with a
 * command id, to the Android activity. The single-key Report overloads write one property as {key:
 * value}. The dictionary overload writes one property per entry. Every overload ends in
 * ForwardData, the only place the text leaves Unity. Derived reporter classes choose the command
 * id and the numeric string keys, while this class sets how values are encoded: JSON numbers or
 * strings, with floats widened to double.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataReport
{
	/// <summary>
	/// Shows the call forms: a bare 45 binds to the int overload, while (object)45 goes through the
	/// runtime type switch, and both produce {"test":45}.
	/// </summary>
	public static void ReportExample()
	{
		//自定义统计项通过下面接口
		Report (1, "test", 45);//数值
		Report (1, "test", (object)45);//复杂类型
		Report (1, "test", 45678);
		Report (1, "test", (object)45678);
		
		Report (1, "test", "hello world");
		Report (1, "test", (object)"hello world");
		
		// 3.4f binds to the float overload and is widened to double before writing, while 3.45 two
		// lines down is a double literal and binds to the double overload.
		Report (1, "test", 3.4f);//数值
		Report (1, "test", (object)3.4f);//复杂类型
		Report (1, "test", 3.45);
		Report (1, "test", (object)3.45);
		
		// The mixed dictionary becomes one JSON object holding all four keys, sent in a single
		// call, with the float entry widened the same way.
		Dictionary<string, object> dic = new Dictionary<string, object> ();
		dic.Add ("test1", 1);
		dic.Add ("test2", 2.2f);
		dic.Add ("test3", 3.45);
		dic.Add ("test4", "hello world");
		Report (1, dic);//复合多个统计
	}

    protected static void Report(int cmdId, string key, int data)
	{

        // A null key ends the call and nothing is forwarded, since a property name is required.
        if (key == null)
            return;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if (sb == null)
        {
            return;
        }
        LitJson.JsonWriter jw = new LitJson.JsonWriter(sb);
		if (jw == null)
			return;

		// The writer opens and closes around a single property, so the forwarded text is a
		// one-member object such as {"201":1}.
		jw.WriteObjectStart ();
		jw.WritePropertyName (key);
		jw.Write (data);
		jw.WriteObjectEnd ();

		ForwardData (cmdId, sb.ToString ());
    }
	
	/// <summary>
	/// Same shape for long values; the object and dictionary overloads have no long branch, so a
	/// long is written as a number only through this overload.
	/// </summary>
	protected static void Report(int cmdId, string key, long data)
	{
		
		if (key == null)
			return;
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		if (sb == null)
		{
			return;
		}
		LitJson.JsonWriter jw = new LitJson.JsonWriter(sb);
		if (jw == null)
			return;
		
		jw.WriteObjectStart ();
		jw.WritePropertyName (key);
		jw.Write (data);
		jw.WriteObjectEnd ();
		
		ForwardData (cmdId, sb.ToString ());
	}

    protected static void Report(int cmdId, string key, string data)
    {

        if (key == null)
            return;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if (sb == null)
        {
            return;
        }
        LitJson.JsonWriter jw = new LitJson.JsonWriter(sb);
		if (jw == null)
			return;
        
		jw.WriteObjectStart ();
		jw.WritePropertyName (key);
		jw.Write (data);
		jw.WriteObjectEnd ();

		ForwardData (cmdId, sb.ToString ());
    }

    protected static void Report(int cmdId, string key, float data)
    {

        if (key == null)
            return;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if (sb == null)
        {
            return;
        }
        LitJson.JsonWriter jw = new LitJson.JsonWriter(sb);
		if (jw == null)
			return;
        
		jw.WriteObjectStart ();
		jw.WritePropertyName (key);
        // The float is widened to double first, so the JSON number carries the double form of the
        // float value.
        jw.Write((double)data);
		jw.WriteObjectEnd ();

		ForwardData (cmdId, sb.ToString ());
    }

    protected static void Report(int cmdId, string key, double data)
    {

        if (key == null)
            return;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if (sb == null)
        {
            return;
        }
        LitJson.JsonWriter jw = new LitJson.JsonWriter(sb);
		if (jw == null)
			return;
        
		jw.WriteObjectStart ();
		jw.WritePropertyName (key);
		jw.Write (data);
		jw.WriteObjectEnd ();

		ForwardData (cmdId, sb.ToString ());
    }

    protected static void Report(int cmdId, string key, object data)
    {
        if (key == null)
            return;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if(sb == null)
        {
            return;
        }
        LitJson.JsonWriter jw = new LitJson.JsonWriter(sb);
		if (jw == null)
			return;
        
		jw.WriteObjectStart ();
		jw.WritePropertyName (key);
		// Matches on the exact runtime type, so string, int, float and double are written
		// natively, while anything else, including long, bool or a boxed enum, is written as the
		// text "error".
		System.Type type = data.GetType ();
		if (type.Equals (typeof(string)))
		{
			jw.Write (data as string);
		}
		else if (type.Equals (typeof(int)))
		{
			jw.Write ((int)data);
		}
		else if (type.Equals (typeof(float)))
		{
			jw.Write ((double)(float)data);
		}
		else if (type.Equals (typeof(double)))
		{
			jw.Write ((double)data);
		}
		else
		{
			jw.Write("error");
		}
		jw.WriteObjectEnd ();

		ForwardData (cmdId, sb.ToString ());
    }

    /// <summary>
    /// Null values become an empty string, and other values follow the same type switch as the
    /// object overload. An empty dictionary still forwards "{}".
    /// </summary>
    protected static void Report(int cmdId, Dictionary<string, object> data)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if (sb == null)
        {
            return;
        }
        LitJson.JsonWriter jw = new LitJson.JsonWriter(sb);
		if (jw == null)
			return;

        jw.WriteObjectStart();
        foreach (KeyValuePair<string, object> map in data)
        {
            if (map.Key == null)
                continue;

            jw.WritePropertyName(map.Key);
            if (map.Value != null)
            {
                System.Type type = map.Value.GetType();

                if (type.Equals(typeof(string)))
                {
                    jw.Write(map.Value as string);
                }
                else if (type.Equals(typeof(int)))
                {
                    jw.Write((int)map.Value);
                }
                else if (type.Equals(typeof(float)))
                {
                    jw.Write((double)(float)map.Value);
                }
                else if (type.Equals(typeof(double)))
                {
                    jw.Write((double)map.Value);
                }
                else
                {
                    // Any type outside the four handled ones is written as the string "error"
                    // under its key, so the entry still appears.
                    jw.Write("error");
                }
            }
            else
            {
                // A null value still emits its key, paired with an empty string, so every
                // dictionary key appears in the output.
                jw.Write(string.Empty);
            }
        }
        jw.WriteObjectEnd();
        
		ForwardData (cmdId, sb.ToString ());
    }

	/// <summary>
	/// Calls the Java method CommonDataReport(cmdId, data) on the current UnityPlayer activity. The
	/// using blocks dispose both JNI wrappers, and an AndroidJavaException is caught and discarded,
	/// so that failure does not reach the caller.
	/// </summary>
	private static void ForwardData(int cmdId, string data)
	{
		try 
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				currentActivity.Call ("CommonDataReport",cmdId, data);
			}
		}
		catch (AndroidJavaException)
		{
			
		}
    }
}
