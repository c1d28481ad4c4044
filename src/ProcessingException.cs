/*
 * Exception carrying only a message, which is passed unchanged to the base Exception constructor.
 */
using System;

public class ProcessingException: Exception
{
    public ProcessingException(string message): base(message) { }
}
