/*
 * Marks a provider class with an application type it serves. AllowMultiple lets one class register
 * under several types, and LoadProviders reads each of them.
 */
using System;

namespace Pelvevel.Messaging.RecallService
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public sealed class RecallServiceProviderAttribute : Attribute
    {
        private int _appType = -1;

        public RecallServiceProviderAttribute(int appType)
        {
            this._appType = appType;
        }

        public int AppType
        {
            get
            {
                return this._appType;
            }
        }
    }
}
