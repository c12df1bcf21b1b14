/*
 * Lets the tests reach non-public fields and methods by reflection, and lets them answer a modal
 * dialog from a timer while the call that opened it is blocked. Parallel runs are turned off
 * because several test classes replace the shared MessageHook.Show and drive live forms.
 */
using System;
using System.Linq;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Reaches the designer fields and protected members that the host reaches.</summary>
static class Host
{
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static T Field<T>(object owner, string name)
    {
        // Each type is searched with DeclaredOnly before moving to its base, so private fields
        // declared in a base class are found, which a lookup on the derived type alone would not
        // return.
        for (Type type = owner.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, All | BindingFlags.DeclaredOnly);
            if (field != null) return (T)field.GetValue(owner);
        }
        throw new MissingFieldException(name);
    }

    public static object Call(object owner, string name, params object[] args)
    {
        Type type = owner.GetType();
        while (type.GetMethod(name, All | BindingFlags.DeclaredOnly) == null) type = type.BaseType;
        return type.GetMethod(name, All | BindingFlags.DeclaredOnly).Invoke(owner, args);
    }
}

static class Dialogs
{
    /// <summary>Runs open, which shows a modal dialog, and answers the dialog once it is up.</summary>
    public static void Answer(Action open, Action<System.Windows.Forms.Form> answer)
    {
        // A Windows Forms timer ticks through the message loop that the modal dialog runs, so the
        // handler fires while open is still blocked.
        using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
        {
            timer.Tick += (s, e) =>
            {
                System.Windows.Forms.Form dialog = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().LastOrDefault(form => form.Modal);
                if (dialog == null) return;
                // Stopping before answering keeps the answer from running twice if answering pumps
                // messages.
                timer.Stop();
                answer(dialog);
            };
            timer.Start();
            open();
        }
    }
}
