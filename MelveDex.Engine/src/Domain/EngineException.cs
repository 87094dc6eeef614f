using System;

namespace MelveDex.Engine.Domain
{
    /// <summary>Base of the errors the engine and its plug-ins raise on purpose.</summary>
    public abstract class EngineException : Exception
    {
        protected EngineException(string message, Exception innerException = null) : base(message, innerException) { }
    }
}
