using System;
using MelveDex.Engine.Domain.ExternalAccessoryManagement;

namespace MelveDex.Engine.Factory
{
    /// <summary>The payment providers; the value is what the app stores (the SytaRen plug-in is 3).</summary>
    public enum ExternalAccessoryType
    {
        None = 0,
        Demo = 1,
        Unintegrated = 2,
        SytaRen = 3,
        VerifonePoint = 4,
        PayEx = 5,
        Valitor = 6,
        Adyen = 7
    }

    public static class EAManagementModelFinder
    {
        /// <summary>
        /// The provider's manager: Demo and Unintegrated are the engine's own; the plug-ins are found
        /// by type name at run time, so the engine does not reference them.
        /// </summary>
        public static IEAManagement EAManagementModel(ExternalAccessoryType type)
        {
            switch (type)
            {
                case ExternalAccessoryType.Demo:
                    return new Plugin.Demo.EAManagement();
                case ExternalAccessoryType.Unintegrated:
                    return new Plugin.Unintegrated.EAManagement();
                case ExternalAccessoryType.SytaRen:
                    return Load("MelveDex.Engine.Plugin.SytaRen.Droid.EAManagement, MelveDex.Engine.Plugin.SytaRen.Droid");
                case ExternalAccessoryType.Adyen:
                    return Load("MelveDex.Engine.Plugin.AdyenCom.EAManagement, MelveDex.Engine.Plugin.AdyenCom");
                default:
                    throw new EAException(EAException.EAErrorCode.UnknownEAManagement, "There is no plug-in for " + type + " in this program");
            }
        }

        private static IEAManagement Load(string typeName)
        {
            Type type = Type.GetType(typeName)
                        ?? throw new EAException(EAException.EAErrorCode.UnknownEAManagement, "Plug-in not found: " + typeName);
            return (IEAManagement)Activator.CreateInstance(type);
        }
    }
}
