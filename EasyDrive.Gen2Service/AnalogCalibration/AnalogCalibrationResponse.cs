/*
 * Holds the outcome of one calibration request: whether the device acknowledged it and which nack
 * code it returned.
 */
using System;
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;

namespace EasyDrive.Gen2Service.AnalogCalibration
{
    public class AnalogCalibrationResponse
    {
        public bool ReceivedAck { get; private set; }

        public AnalogCalibrationNackCode NackCode { get; private set; }

        public AnalogCalibrationResponse(bool ack, byte nackCodeByte)
        {
            ReceivedAck = ack;
            // A byte with no matching AnalogCalibrationNackCode member is stored as Unknown rather
            // than as an undefined enum value.
            if (Enum.IsDefined(typeof(AnalogCalibrationNackCode), (int)nackCodeByte))
            {
                NackCode = (AnalogCalibrationNackCode)nackCodeByte;
            }
            else
            {
                NackCode = AnalogCalibrationNackCode.Unknown;
            }
        }

        public AnalogCalibrationResponse(bool ack, AnalogCalibrationNackCode nackCode)
        {
            ReceivedAck = ack;
            NackCode = nackCode;
        }
    }

}
