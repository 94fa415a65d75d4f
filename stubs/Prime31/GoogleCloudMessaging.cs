// Stand-in for Prime31's Google Cloud Messaging plugin (namespace Prime31). No push service is
// reached: register succeeds with an id, and the host's `push` command delivers a notification
// through ReceiveNotification.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class GoogleCloudMessaging
    {
        public static void checkForNotifications()
        {
        }

        public static void register(string gcmSenderId)
        {
            string id = "gcm-" + SystemInfo.deviceUniqueIdentifier;
            GoogleCloudMessagingManager.RegistrationSucceeded(id);
        }

        public static void cancelAll()
        {
        }
    }

    public class GoogleCloudMessagingManager
    {
        public static event Action<Dictionary<string, object>> notificationReceivedEvent;
        public static event Action<string> registrationSucceededEvent;

        internal static void RegistrationSucceeded(string id)
        {
            if (registrationSucceededEvent != null)
            {
                registrationSucceededEvent(id);
            }
        }

        /// <summary>Delivers a notification, as the push service would.</summary>
        public static void ReceiveNotification(Dictionary<string, object> notification)
        {
            if (notificationReceivedEvent != null)
            {
                notificationReceivedEvent(notification);
            }
        }
    }
}
