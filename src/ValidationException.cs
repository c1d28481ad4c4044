/*
 * Message-only exception whose distinct type lets handlers catch it apart from other exceptions.
 */
using System;

public class ValidationException: Exception
{
    public ValidationException(string message): base(message) { }
}
