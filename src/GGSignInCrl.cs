/*
 * Declares a manager class based on AutoGenManagers that exposes SignIn and Disconnect methods.
 */
using System;
using UnityEngine;

public class GGSignInCrl : AutoGenManagers<GGSignInCrl>
{
    public void SignIn(Action<string> actionWhenComplete)
    {

    }

    public void Disconnect()
    {

    }
}
