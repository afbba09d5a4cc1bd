/*
 * Holds the three values both players share: owner score, guest score and washer owner. Each is
 * wrapped so that a write raises an event only when the value changes. The state converts to and
 * from a three-byte array in that order.
 */
using System;

namespace Ru.Mirefen.AirhockeyVR.Networking.GameController {
    // Class, describing game state, synchronized between network players
    public class NetworkGameState {
        public NetworkGameState() {
            OwnerCount = new СhangeablePropery<byte> (0);
            GuestCount = new СhangeablePropery<byte> (0);
            WasherOwner = new СhangeablePropery<PlayerType> (PlayerType.Owner);
        }

        public СhangeablePropery<byte> OwnerCount { get; private set; }
        public СhangeablePropery<byte> GuestCount { get; private set; }
        public СhangeablePropery<PlayerType> WasherOwner { get; private set; }

        public static NetworkGameState Deserialize(byte[] source) {
            // Reads only the first three bytes and throws on a shorter array. No change listeners
            // are attached yet, so no events fire.
            return new NetworkGameState { OwnerCount = { Value = source[0] }, GuestCount = { Value = source[1] }, WasherOwner = { Value = (PlayerType) source[2] } };
        }

        /// <summary>
        /// Copies the wrappers themselves, so both objects then share the same instances and
        /// listeners.
        /// </summary>
        public static void Copy(NetworkGameState source, ref NetworkGameState destination) {
            destination.OwnerCount = source.OwnerCount;
            destination.GuestCount = source.GuestCount;
            destination.WasherOwner = source.WasherOwner;
        }

        public byte[] Serialize() { return new byte[] {OwnerCount.Value, GuestCount.Value, (byte) WasherOwner.Value}; }

        /// <summary>
        /// Assigns through each wrapper, so only fields whose value differs raise their events, in
        /// the order washer owner, owner count, guest count.
        /// </summary>
        public void Update(NetworkGameState other) {
            WasherOwner.Value = other.WasherOwner.Value;
            OwnerCount.Value = other.OwnerCount.Value;
            GuestCount.Value = other.GuestCount.Value;
        }

        public class СhangeablePropery<T> where T : IComparable {
            public Action<T> OnPropertyChanged = delegate { };
            private T property;

            public СhangeablePropery(T initValue) { Value = initValue; }

            public T Value {
                get => property;
                // Equal values are ignored, so re-sending an unchanged state fires nothing.
                set {
                    if (property.Equals(value) == false) {
                        property = value;
                        OnPropertyChanged(Value);
                    }
                }
            }
        }
    }
}
