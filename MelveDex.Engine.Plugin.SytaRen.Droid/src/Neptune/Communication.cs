/*
 * Opens, closes and reports on a PAX communication channel through the DAL comm manager taken at
 * construction. The overload with a timeout asks the manager for exclusive use of a channel type
 * and for multi-path, without touching the cached channel. The other EnableChannel overload,
 * DisableChannel and GetNetworkStatus share one cached IChannel field: the enable and status calls
 * fill it and DisableChannel clears it. Failures are logged and rethrown as EAException carrying
 * an error-code name, with the original exception inside.
 */
using System;
using Com.Pax.Dal;
using Com.Pax.Dal.Exceptions;
using Com.Pax.Dal.Entity;
using MelveDex.Engine.Domain;
using MelveDex.Engine.Domain.Services;
using MelveDex.Engine.Plugin.SytaRen.Droid;
using MelveDex.Engine.Domain.ExternalAccessoryManagement;

namespace MelveDex.Engine.Plugin.SytaRen.Droid.Neptune
{
    internal class Communication
    {
        public enum NetworkStatus
        {
            OPEN,
            CLOSED,
            ERROR
        }

        IDalCommManager commManager;
        /// <summary>
        /// Once set, GetNetworkStatus and DisableChannel act on this channel whatever channel type
        /// they are passed, until DisableChannel resets it to null.
        /// </summary>
        IChannel channel;

        public Communication(IDAL dal)
        {
            commManager = dal.CommManager;
        }

        public void EnableChannel(EChannelType channelType, int timeout)
        {
            Logger.Log(LoggingLevel.Debug, "Comm.EnableChannel");

            try
            {
                commManager.EnableChannelExclusive(channelType, timeout);

                // A false result from EnableMultiPath is not treated as an error; it only skips
                // the log line.
                if (commManager.EnableMultiPath())
                {
                    Logger.Log(LoggingLevel.Information, "Multi path enabled");
                }
            }
            catch (Exception ex)
            {
                Logger.Log(LoggingLevel.Error, ex.Message);
                // A failure in either the exclusive enable or the multi-path request surfaces as
                // OpenChannelFailed.
                throw new EAException(EAException.EAErrorCode.OpenChannelFailed.ToString(), ex);
            }

        }


        public void EnableChannel(EChannelType channelType)
        {
            try
            {
                // Replaces any cached channel; if the manager returns null, nothing is enabled and
                // no exception is raised.
                channel = commManager.GetChannel(channelType);
                if (channel != null)
                {
                    if (channel.IsEnabled == true)
                        Logger.Log(LoggingLevel.Debug, "Comm Channel enabled");
                    else
                    {
                        Logger.Log(LoggingLevel.Debug, "Comm Channel not enabled");
                        channel.Enable();
                    }
                }
            }
            catch (ChannelException ce)
            {
                Logger.Log(LoggingLevel.Error, "Comm Channel exception: " + ce.Message);
                throw new EAException(EAException.EAErrorCode.ChannelFail.ToString(), ce);
            }
            catch (Exception ex)
            {
                Logger.Log(LoggingLevel.Error, "Exception: " + ex.Message);
                throw new EAException(EAException.EAErrorCode.ChannelFail.ToString(), ex);
            }
        }


        public void DisableChannel(EChannelType channelType)
        {
            try
            {
                // Does nothing when no channel is cached or it is already disabled, so a second
                // call after a disable is a no-op; only ChannelException is wrapped, other
                // exceptions propagate unchanged.
                if ((channel != null) && (channel.IsEnabled == true))
                {
                    channel.Disable();
                    channel = null;
                    Logger.Log(LoggingLevel.Debug, "Comm Channel disabled");
                }
            }
            catch (ChannelException ce)
            {
                Logger.Log(LoggingLevel.Warning, "Comm Channel exception: " + ce.Message);
                throw new EAException(EAException.EAErrorCode.OpenChannelFailed.ToString(), ce);
            }
        }

        public NetworkStatus GetNetworkStatus(EChannelType channelType)
        {
            // The channel is fetched only if none is cached, so ERROR means the manager returned
            // no channel for this type.
            if (channel == null)
                channel = commManager.GetChannel(channelType);

            if (channel != null)
            {
                if (channel.IsEnabled == true)
                {
                    Logger.Log(LoggingLevel.Information, "Communication channel open");

                    return NetworkStatus.OPEN;
                }
                else
                {
                    Logger.Log(LoggingLevel.Information, "Communication channel closed");

                    return NetworkStatus.CLOSED;
                }
            }
            else
            {
                Logger.Log(LoggingLevel.Information, "Communication channel error");

                return NetworkStatus.ERROR;
            }
        }
    }
}
