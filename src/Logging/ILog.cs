/*
 * Logging sink with info, trace, warning and error entries, plus exceptions and submitted
 * messages. Each method has an overload that takes a module name to tag the entry. Message logs an
 * IVeosSubmittedMessage that has already been submitted instead of building a new one.
 */
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
using System;

namespace torneTec.Veos.Libraries.VeosCore.Logging
{
    public interface ILog
    {
        void Info(string entry);

        void Info(string moduleName, string entry);

        void Trace(string entry);

        void Trace(string moduleName, string entry);

        void Warning(string entry);

        void Warning(string moduleName, string entry);

        void Error(string entry);

        void Error(string moduleName, string entry);

        void Exception(Exception exception);

        void Exception(string moduleName, Exception exception);

        void Message(IVeosSubmittedMessage submittedMessage);

        void Message(string moduleName, IVeosSubmittedMessage submittedMessage);
    }
}
