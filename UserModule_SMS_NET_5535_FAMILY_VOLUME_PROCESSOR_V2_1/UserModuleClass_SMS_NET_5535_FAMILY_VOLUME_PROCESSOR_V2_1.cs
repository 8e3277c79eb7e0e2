/*
 * Relays fader levels between control-system signals and a device on a serial string link,
 * converting between the signed values on the analog inputs and outputs and the byte pairs the
 * device exchanges. A change on any of the eight analog inputs stores that channel's encoded
 * bytes, sends one set message carrying all twelve stored byte pairs, waits for an acknowledgement
 * and then reads every level back. The read-back parses a 25-byte reply, drives the eight outputs
 * and refreshes the stored pairs, so the next set message repeats the device's current levels. A
 * shared SEMAPHORE flag lets only one such cycle run at a time.
 */
using System;
using Crestron.Logos.SplusObjects;
using Crestron.Logos.SplusLibrary;

/***********************************************************/
/* Program Notes:                                          */
/*    unlike *MOST* SMS Family modules, this one is        */
/*    non-polling.  it is used to send raw volumes to      */
/*    the Local fader device (SMS-Net 5535), and when the  */
/*    device sends a volume back, pass it up to the Touch  */
/*    Panel.  the DSP transmits changes.                   */
/***********************************************************/
/*                                                         */
/* Up to person implementing this module to transmit a     */
/* volume request to SMS Network, if they want to poll the */
/* faders...                                               */
/*                                                         */
/*  This requires that the C# version of the processor be  */
/*  loaded on the master.                                  */
/*                                                         */
/*  SMS_Net_5535                                           */
/*                                                         */
/***********************************************************/

namespace UserModule_SMS_NET_5535_FAMILY_VOLUME_PROCESSOR_V2_1
{
    /// <summary>
    /// Module class. The signals are wired in LogosSplusInitialize and the processor object in
    /// LogosSimplSharpInitialize, and FunctionMain must run before any handler does work, because
    /// SEMAPHORE starts at 0.
    /// </summary>
    public class UserModuleClass_SMS_NET_5535_FAMILY_VOLUME_PROCESSOR_V2_1 : SplusObject
    {
        /// <summary>
        /// A push runs a read-back on its own, without sending any levels.
        /// </summary>
        DigitalInput GETVOLUMES;
        /// <summary>
        /// Signed values for the four main channels, read through ShortValue. Each change triggers
        /// a full set-and-read cycle.
        /// </summary>
        AnalogInput VOLUME1IN;
        AnalogInput VOLUME2IN;
        AnalogInput VOLUME3IN;
        AnalogInput VOLUME4IN;
        /// <summary>
        /// The four aux channels. They have no shift bytes and are encoded by SetdB alone.
        /// </summary>
        AnalogInput AUXVOLUME1_1IN;
        AnalogInput AUXVOLUME1_2IN;
        AnalogInput AUXVOLUME1_3IN;
        AnalogInput AUXVOLUME1_4IN;
        /// <summary>
        /// Receive the signed result of GetdB cast to ushort, so a negative value travels as its
        /// 16-bit pattern.
        /// </summary>
        AnalogOutput VOLUME1OUT;
        AnalogOutput VOLUME2OUT;
        AnalogOutput VOLUME3OUT;
        AnalogOutput VOLUME4OUT;
        AnalogOutput AUXVOLUME1_1OUT;
        AnalogOutput AUXVOLUME1_2OUT;
        AnalogOutput AUXVOLUME1_3OUT;
        AnalogOutput AUXVOLUME1_4OUT;
        /// <summary>
        /// Serial input from the device. It is cleared before each exchange so that Gather sees
        /// only the reply to the message just sent.
        /// </summary>
        StringInput FROMDEVICE;
        /// <summary>
        /// Serial output to the device. Only the two MakeString calls write to it.
        /// </summary>
        StringOutput TODEVICE;

        /// <summary>
        /// Performs the dB conversions in both directions: SetdB on the way out and GetdB on the
        /// way in. It is created in LogosSimplSharpInitialize, and every handler depends on it.
        /// </summary>
        SMSNET.SMSNETProcessor MYSMSNETPROCESSOR;

        CrestronString STEMP; //temporary string storage variable
        CrestronString ACKTEMP; //acknowledge byte

        /***********************************************************/
        /*  VOLUME NUMBERS GO BELOW                                */
        /***********************************************************/
        CrestronString VOL1IN_STR;
        /// <summary>
        /// Each holds one channel's level as two bytes, low byte first. They are written by the
        /// change handlers and by the read-back, and all twelve are sent in every set message.
        /// </summary>
        CrestronString VOL2IN_STR;
        CrestronString VOL3IN_STR;
        CrestronString VOL4IN_STR;
        /// <summary>
        /// Each holds the shift byte followed by a zero byte, as built by GETSHIFT or rebuilt from
        /// the reply.
        /// </summary>
        CrestronString VOL1SHIFTIN_STR;
        CrestronString VOL2SHIFTIN_STR;
        CrestronString VOL3SHIFTIN_STR;
        CrestronString VOL4SHIFTIN_STR;
        /// <summary>
        /// Aux level pairs. They take the last eight of the 24 payload bytes, in the same order as
        /// in the reply.
        /// </summary>
        CrestronString AUXVOL1_1IN_STR;
        CrestronString AUXVOL1_2IN_STR;
        CrestronString AUXVOL1_3IN_STR;
        CrestronString AUXVOL1_4IN_STR;

        /// <summary>
        /// Single bytes taken from the reply. Only the SHIFTLOW bytes are used afterwards; the
        /// SHIFTHI bytes are read but replaced by zero when the strings are rebuilt.
        /// </summary>
        ushort VOL1HI, VOL1LOW, VOL1SHIFTHI, VOL1SHIFTLOW;
        ushort VOL2HI, VOL2LOW, VOL2SHIFTHI, VOL2SHIFTLOW;
        ushort VOL3HI, VOL3LOW, VOL3SHIFTHI, VOL3SHIFTLOW;
        ushort VOL4HI, VOL4LOW, VOL4SHIFTHI, VOL4SHIFTLOW;
        ushort VOLAUX1_1HI, VOLAUX1_1LOW;
        ushort VOLAUX1_2HI, VOLAUX1_2LOW;
        ushort VOLAUX1_3HI, VOLAUX1_3LOW;
        ushort VOLAUX1_4HI, VOLAUX1_4LOW;
        /// <summary>
        /// 16-bit levels assembled from the HI and LOW bytes, before GetdB turns them into signed
        /// values.
        /// </summary>
        ushort VOL1, VOL2, VOL3, VOL4, VOLAUX1_1, VOLAUX1_2, VOLAUX1_3, VOLAUX1_4;

        /// <summary>
        /// A value of 1 means idle. Handlers set it to 0 for the length of a cycle. A push or
        /// change that arrives while it is 0 is dropped, not queued, so that input's new value is
        /// not sent until it changes again.
        /// </summary>
        ushort SEMAPHORE; //to prevent reentrant calls...
        /// <summary>
        /// Signed results of GetdB, kept only long enough to be cast onto the outputs.
        /// </summary>
        short DBVOL1, DBVOL2, DBVOL3, DBVOL4, DBVOLAUX1_1, DBVOLAUX1_2, DBVOLAUX1_3, DBVOLAUX1_4;

        /// <summary>
        /// Holds no fields, so nothing in this module is kept in NVRAM.
        /// </summary>
        SplusNVRAM _SplusNVRAM;

        /// <summary>
        /// Joins two bytes into one 16-bit value, high byte first. For example, MSB 0x12 and LSB
        /// 0x34 give 0x1234, which is 4660. The inputs come from Byte(), so they are 0 to 255 and
        /// the sum fits.
        /// </summary>
        ushort CONVERTTOU16(SplusExecutionContext context, ushort MSB, ushort LSB)
        {
            return (ushort)((MSB << 8) + LSB);
        }

        //pick 'up' the volumes from the digi-fader
        void UPDATEGETVOLUMES(SplusExecutionContext context)
        {
            // Clearing first means that bytes left over from an earlier exchange, such as extra
            // acknowledgement characters, are not counted among the 25 gathered below.
            Functions.ClearBuffer(FROMDEVICE);
            // A 9-byte request: one command byte followed by eight zero bytes.
            MakeString(TODEVICE, "\u0011\0\0\0\0\0\0\0\0");

            // Gather with a length blocks this thread until 25 characters have arrived, then
            // returns them and removes them from FROMDEVICE.
            STEMP.UpdateValue(Functions.Gather(25, FROMDEVICE));

            // Only a reply of exactly 25 characters is parsed. Any other length leaves the outputs
            // and the stored pairs at their previous values.
            if (Functions.Length(STEMP) == 25)
            {
                // Byte() counts from 1, and byte 1 of the 25 is a header, so it is skipped. Bytes 2-9
                // hold the four shift pairs (low byte first), bytes 10-17 the four main levels and
                // bytes 18-25 the four aux levels, each stored low byte first.
                VOL1SHIFTLOW = Byte(STEMP, 2);
                VOL1SHIFTHI  = Byte(STEMP, 3);
                VOL2SHIFTLOW = Byte(STEMP, 4);
                VOL2SHIFTHI  = Byte(STEMP, 5);
                VOL3SHIFTLOW = Byte(STEMP, 6);
                VOL3SHIFTHI  = Byte(STEMP, 7);
                VOL4SHIFTLOW = Byte(STEMP, 8);
                VOL4SHIFTHI  = Byte(STEMP, 9);

                // Main levels, low byte first.
                VOL1LOW = Byte(STEMP, 10);
                VOL1HI = Byte(STEMP, 11);
                VOL2LOW = Byte(STEMP, 12);
                VOL2HI = Byte(STEMP, 13);
                VOL3LOW = Byte(STEMP, 14);
                VOL3HI = Byte(STEMP, 15);
                VOL4LOW = Byte(STEMP, 16);
                VOL4HI = Byte(STEMP, 17);
                VOLAUX1_1LOW = Byte(STEMP, 18);
                VOLAUX1_1HI =  Byte(STEMP, 19);
                VOLAUX1_2LOW = Byte(STEMP, 20);
                VOLAUX1_2HI =  Byte(STEMP, 21);
                VOLAUX1_3LOW = Byte(STEMP, 22);
                VOLAUX1_3HI =  Byte(STEMP, 23);
                VOLAUX1_4LOW = Byte(STEMP, 24);
                VOLAUX1_4HI =  Byte(STEMP, 25);

                // Each level is rebuilt high byte first. For example, a LOW byte of 0x34 and a HI
                // byte of 0x12 give 4660.
                VOL1    = CONVERTTOU16(context, VOL1HI, VOL1LOW);
                VOL2    = CONVERTTOU16(context, VOL2HI, VOL2LOW);
                VOL3    = CONVERTTOU16(context, VOL3HI, VOL3LOW);
                VOL4    = CONVERTTOU16(context, VOL4HI, VOL4LOW);
                VOLAUX1_1 = CONVERTTOU16(context, VOLAUX1_1HI, VOLAUX1_1LOW);
                VOLAUX1_2 = CONVERTTOU16(context, VOLAUX1_2HI, VOLAUX1_2LOW);
                VOLAUX1_3 = CONVERTTOU16(context, VOLAUX1_3HI, VOLAUX1_3LOW);
                VOLAUX1_4 = CONVERTTOU16(context, VOLAUX1_4HI, VOLAUX1_4LOW);

                // The main channels pass their shift byte so that GetdB can use the same step size
                // that was in force when the level was written.
                DBVOL1  = MYSMSNETPROCESSOR.GetdB(VOL1, VOL1SHIFTLOW);
                DBVOL2  = MYSMSNETPROCESSOR.GetdB(VOL2, VOL2SHIFTLOW);
                DBVOL3  = MYSMSNETPROCESSOR.GetdB(VOL3, VOL3SHIFTLOW);
                DBVOL4  = MYSMSNETPROCESSOR.GetdB(VOL4, VOL4SHIFTLOW);
                // Aux channels always use a shift of 0, which matches that no shift bytes are
                // stored or sent for them.
                DBVOLAUX1_1 = MYSMSNETPROCESSOR.GetdB(VOLAUX1_1, 0);
                DBVOLAUX1_2 = MYSMSNETPROCESSOR.GetdB(VOLAUX1_2, 0);
                DBVOLAUX1_3 = MYSMSNETPROCESSOR.GetdB(VOLAUX1_3, 0);
                DBVOLAUX1_4 = MYSMSNETPROCESSOR.GetdB(VOLAUX1_4, 0);

                // The cast keeps the bit pattern: a DBVOL1 of -100 goes out as 65436, and a signed
                // reading of the output gives -100 again.
                VOLUME1OUT.Value = (ushort)DBVOL1;
                VOLUME2OUT.Value = (ushort)DBVOL2;
                VOLUME3OUT.Value = (ushort)DBVOL3;
                VOLUME4OUT.Value = (ushort)DBVOL4;
                AUXVOLUME1_1OUT.Value = (ushort)DBVOLAUX1_1;
                AUXVOLUME1_2OUT.Value = (ushort)DBVOLAUX1_2;
                AUXVOLUME1_3OUT.Value = (ushort)DBVOLAUX1_3;
                AUXVOLUME1_4OUT.Value = (ushort)DBVOLAUX1_4;

                // The zero high byte keeps each shift string two bytes long, in the same form that
                // GETSHIFT builds.
                VOL1SHIFTIN_STR.UpdateValue(Functions.Chr(VOL1SHIFTLOW) + "\0");
                VOL2SHIFTIN_STR.UpdateValue(Functions.Chr(VOL2SHIFTLOW) + "\0");
                VOL3SHIFTIN_STR.UpdateValue(Functions.Chr(VOL3SHIFTLOW) + "\0");
                VOL4SHIFTIN_STR.UpdateValue(Functions.Chr(VOL4SHIFTLOW) + "\0");

                // The pairs are rebuilt low byte first, as they arrived, so the next set message
                // resends the levels the device just reported for every channel except the one
                // being changed.
                VOL1IN_STR.UpdateValue(Functions.Chr(VOL1LOW) + Functions.Chr(VOL1HI));
                VOL2IN_STR.UpdateValue(Functions.Chr(VOL2LOW) + Functions.Chr(VOL2HI));
                VOL3IN_STR.UpdateValue(Functions.Chr(VOL3LOW) + Functions.Chr(VOL3HI));
                VOL4IN_STR.UpdateValue(Functions.Chr(VOL4LOW) + Functions.Chr(VOL4HI));

                AUXVOL1_1IN_STR.UpdateValue(Functions.Chr(VOLAUX1_1LOW) + Functions.Chr(VOLAUX1_1HI));
                AUXVOL1_2IN_STR.UpdateValue(Functions.Chr(VOLAUX1_2LOW) + Functions.Chr(VOLAUX1_2HI));
                AUXVOL1_3IN_STR.UpdateValue(Functions.Chr(VOLAUX1_3LOW) + Functions.Chr(VOLAUX1_3HI));
                AUXVOL1_4IN_STR.UpdateValue(Functions.Chr(VOLAUX1_4LOW) + Functions.Chr(VOLAUX1_4HI));
            }
        }

        /// <summary>
        /// Sends all stored levels in one message, waits for the acknowledgement, then reads the
        /// levels back. Callers must update the changed channel's stored strings first, because the
        /// message is built only from those fields.
        /// </summary>
        void UPDATEVOLUMESEND(SplusExecutionContext context)
        {
            // Cleared so that the acknowledgement search below starts with no stale '2' characters
            // in the buffer.
            Functions.ClearBuffer(FROMDEVICE);
            // Nine header bytes followed by 24 payload bytes, in the same order as bytes 2 to 25
            // of the reply: four shift pairs, then four main pairs, then four aux pairs. Each
            // stored string must hold exactly two bytes to keep these positions.
            MakeString(TODEVICE, "\u0012\0\0\0\0\0\0\0\0{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}",
                VOL1SHIFTIN_STR, VOL2SHIFTIN_STR, VOL3SHIFTIN_STR, VOL4SHIFTIN_STR,
                VOL1IN_STR, VOL2IN_STR, VOL3IN_STR, VOL4IN_STR,
                AUXVOL1_1IN_STR, AUXVOL1_2IN_STR, AUXVOL1_3IN_STR, AUXVOL1_4IN_STR);
            // Gather with a string delimiter blocks until that character arrives. The handler
            // therefore does not move on to the read-back until the device has answered.
            ACKTEMP.UpdateValue(Functions.Gather("2", FROMDEVICE));      //$32 acknowledges a volume set message
            // The read-back replaces the stored pairs and the outputs with the device's own
            // values. This happens even when only one channel changed.
            UPDATEGETVOLUMES(context);
        }

        //this function creates the shifting audio dB step-size coefficient
        //based on what the attenuation level currently is.
        CrestronString GETSHIFT(SplusExecutionContext context, short VOLUME)
        {
            // A two-character result: the shift byte, then a zero byte.
            CrestronString RESPONSE = new CrestronString(CrestronStringEncoding.eEncodingASCII, 2, this);

            // The brackets are tested in rising order and cover -900 to 200. For example, a VOLUME
            // of 60 fails the first two tests and matches the third, giving the bytes 2, 0, while
            // a VOLUME of 55 gives 1, 0.
            if ((VOLUME >= -900) && (VOLUME <= 0))
            {
                RESPONSE.UpdateValue("\0\0"); //shift attenuation coefficient by 0 bytes
            }
            else if ((VOLUME > 0) && (VOLUME <= 55))
            {
                RESPONSE.UpdateValue("\u0001\0"); //shift attenuation coefficient by at most 1 bytes
            }
            else if ((VOLUME > 55) && (VOLUME <= 90))
            {
                RESPONSE.UpdateValue("\u0002\0"); //shift attenuation coefficient by at most 2 bytes
            }
            else if ((VOLUME > 90) && (VOLUME <= 150))
            {
                RESPONSE.UpdateValue("\u0003\0"); //shift attenuation coefficient by at most 3 bytes
            }
            else if ((VOLUME > 150) && (VOLUME <= 200))
            {
                RESPONSE.UpdateValue("\u0004\0"); //shift attenuation coefficient by at most 4 bytes
            }

            // For a VOLUME below -900 or above 200, no branch matches, and RESPONSE is returned
            // without ever being set.
            return RESPONSE;
        }

        //if getvolumes is pushed by the master, go ahead and update the local values
        object GETVOLUMES_OnPush_0(object eventInfo)
        {
            // Like the change handlers, this one checks SEMAPHORE. A push that arrives while a set
            // cycle runs is dropped, as that cycle reads the levels back itself.
            SignalEventArgs eventArgs = (SignalEventArgs)eventInfo;
            try
            {
                // Sets up the S+ thread context for this event. The context is passed down to the
                // helper calls.
                SplusExecutionContext context = SplusThreadStartCode(eventArgs);
                if (SEMAPHORE == 1)//don't allow re entry into this , possible loopy loop
                {
                    SEMAPHORE = 0;
                    UPDATEGETVOLUMES(context);
                    SEMAPHORE = 1;
                }
            }
            catch (Exception e)
            {
                // Reports the exception through the S+ runtime.
                ObjectCatchHandler(e);
            }
            finally
            {
                // Ends the event thread, whether or not an exception was thrown.
                ObjectFinallyHandler(eventArgs);
            }
            return this;
        }

        /// <summary>
        /// Handles a change on main channel 1. It builds that channel's shift and level strings
        /// from the new value, then runs a full set-and-read cycle.
        /// </summary>
        object VOLUME1IN_OnChange_1(object eventInfo)
        {
            SignalEventArgs eventArgs = (SignalEventArgs)eventInfo;
            try
            {
                SplusExecutionContext context = SplusThreadStartCode(eventArgs);
                // While another cycle is running, this change is dropped.
                if (SEMAPHORE == 1)//don't allow re entry into this , possible loopy loop
                {
                    SEMAPHORE = 0;
                    // The shift is taken from the same signed input value that is passed to SetdB
                    // on the next line, so the two stay consistent.
                    VOL1SHIFTIN_STR.UpdateValue(GETSHIFT(context, VOLUME1IN.ShortValue));
                    // Both of this channel's strings must be updated before the send, because
                    // UPDATEVOLUMESEND reads all twelve.
                    VOL1IN_STR.UpdateValue(MYSMSNETPROCESSOR.SetdB(VOLUME1IN.ShortValue));
                    // This call blocks for both the acknowledgement and the read-back, so
                    // SEMAPHORE stays 0 for the whole exchange.
                    UPDATEVOLUMESEND(context);
                    // Reopens the gate for the next push or change.
                    SEMAPHORE = 1;
                }
            }
            catch (Exception e)
            {
                ObjectCatchHandler(e);
            }
            finally
            {
                ObjectFinallyHandler(eventArgs);
            }
            return this;
        }

        /// <summary>
        /// Same cycle as for channel 1, applied to VOLUME2IN and the channel 2 strings.
        /// </summary>
        object VOLUME2IN_OnChange_2(object eventInfo)
        {
            SignalEventArgs eventArgs = (SignalEventArgs)eventInfo;
            try
            {
                SplusExecutionContext context = SplusThreadStartCode(eventArgs);
                if (SEMAPHORE == 1)//don't allow re entry into this , possible loopy loop
                {
                    SEMAPHORE = 0;
                    VOL2SHIFTIN_STR.UpdateValue(GETSHIFT(context, VOLUME2IN.ShortValue));
                    VOL2IN_STR.UpdateValue(MYSMSNETPROCESSOR.SetdB(VOLUME2IN.ShortValue));
                    UPDATEVOLUMESEND(context);
                    SEMAPHORE = 1;
                }
            }
            catch (Exception e)
            {
                ObjectCatchHandler(e);
            }
            finally
            {
                ObjectFinallyHandler(eventArgs);
            }
            return this;
        }

        /// <summary>
        /// Same cycle as for channel 1, applied to VOLUME3IN and the channel 3 strings.
        /// </summary>
        object VOLUME3IN_OnChange_3(object eventInfo)
        {
            SignalEventArgs eventArgs = (SignalEventArgs)eventInfo;
            try
            {
                SplusExecutionContext context = SplusThreadStartCode(eventArgs);
                if (SEMAPHORE == 1)//don't allow re entry into this , possible loopy loop
                {
                    SEMAPHORE = 0;
                    VOL3SHIFTIN_STR.UpdateValue(GETSHIFT(context, VOLUME3IN.ShortValue));
                    VOL3IN_STR.UpdateValue(MYSMSNETPROCESSOR.SetdB(VOLUME3IN.ShortValue));
                    UPDATEVOLUMESEND(context);
                    SEMAPHORE = 1;
                }
            }
            catch (Exception e)
            {
                ObjectCatchHandler(e);
            }
            finally
            {
                ObjectFinallyHandler(eventArgs);
            }
            return this;
        }

        /// <summary>
        /// Same cycle as for channel 1, applied to VOLUME4IN and the channel 4 strings.
        /// </summary>
        object VOLUME4IN_OnChange_4(object eventInfo)
        {
            SignalEventArgs eventArgs = (SignalEventArgs)eventInfo;
            try
            {
                SplusExecutionContext context = SplusThreadStartCode(eventArgs);
                if (SEMAPHORE == 1)//don't allow re entry into this , possible loopy loop
                {
                    SEMAPHORE = 0;
                    VOL4SHIFTIN_STR.UpdateValue(GETSHIFT(context, VOLUME4IN.ShortValue));
                    VOL4IN_STR.UpdateValue(MYSMSNETPROCESSOR.SetdB(VOLUME4IN.ShortValue));
                    UPDATEVOLUMESEND(context);
                    SEMAPHORE = 1;
                }
            }
            catch (Exception e)
            {
                ObjectCatchHandler(e);
            }
            finally
            {
                ObjectFinallyHandler(eventArgs);
            }
            return this;
        }

        /// <summary>
        /// Handles a change on aux channel 1. Only its level pair is updated, since aux channels
        /// carry no shift bytes.
        /// </summary>
        object AUXVOLUME1_1IN_OnChange_5(object eventInfo)
        {
            SignalEventArgs eventArgs = (SignalEventArgs)eventInfo;
            try
            {
                SplusExecutionContext context = SplusThreadStartCode(eventArgs);
                if (SEMAPHORE == 1)//don't allow re entry into this , possible loopy loop
                {
                    SEMAPHORE = 0;
                    // SetdB is called with the signed ShortValue, as for the main channels.
                    AUXVOL1_1IN_STR.UpdateValue(MYSMSNETPROCESSOR.SetdB(AUXVOLUME1_1IN.ShortValue));
                    UPDATEVOLUMESEND(context);
                    SEMAPHORE = 1;
                }
            }
            catch (Exception e)
            {
                ObjectCatchHandler(e);
            }
            finally
            {
                ObjectFinallyHandler(eventArgs);
            }
            return this;
        }

        /// <summary>
        /// Same cycle as for aux channel 1, applied to AUXVOLUME1_2IN.
        /// </summary>
        object AUXVOLUME1_2IN_OnChange_6(object eventInfo)
        {
            SignalEventArgs eventArgs = (SignalEventArgs)eventInfo;
            try
            {
                SplusExecutionContext context = SplusThreadStartCode(eventArgs);
                if (SEMAPHORE == 1)//don't allow re entry into this , possible loopy loop
                {
                    SEMAPHORE = 0;
                    AUXVOL1_2IN_STR.UpdateValue(MYSMSNETPROCESSOR.SetdB(AUXVOLUME1_2IN.ShortValue));
                    UPDATEVOLUMESEND(context);
                    SEMAPHORE = 1;
                }
            }
            catch (Exception e)
            {
                ObjectCatchHandler(e);
            }
            finally
            {
                ObjectFinallyHandler(eventArgs);
            }
            return this;
        }

        /// <summary>
        /// Same cycle as for aux channel 1, applied to AUXVOLUME1_3IN.
        /// </summary>
        object AUXVOLUME1_3IN_OnChange_7(object eventInfo)
        {
            SignalEventArgs eventArgs = (SignalEventArgs)eventInfo;
            try
            {
                SplusExecutionContext context = SplusThreadStartCode(eventArgs);
                if (SEMAPHORE == 1)//don't allow re entry into this , possible loopy loop
                {
                    SEMAPHORE = 0;
                    AUXVOL1_3IN_STR.UpdateValue(MYSMSNETPROCESSOR.SetdB(AUXVOLUME1_3IN.ShortValue));
                    UPDATEVOLUMESEND(context);
                    SEMAPHORE = 1;
                }
            }
            catch (Exception e)
            {
                ObjectCatchHandler(e);
            }
            finally
            {
                ObjectFinallyHandler(eventArgs);
            }
            return this;
        }

        /// <summary>
        /// Same cycle as for aux channel 1, applied to AUXVOLUME1_4IN.
        /// </summary>
        object AUXVOLUME1_4IN_OnChange_8(object eventInfo)
        {
            SignalEventArgs eventArgs = (SignalEventArgs)eventInfo;
            try
            {
                SplusExecutionContext context = SplusThreadStartCode(eventArgs);
                if (SEMAPHORE == 1)//don't allow re entry into this , possible loopy loop
                {
                    SEMAPHORE = 0;
                    AUXVOL1_4IN_STR.UpdateValue(MYSMSNETPROCESSOR.SetdB(AUXVOLUME1_4IN.ShortValue));
                    UPDATEVOLUMESEND(context);
                    SEMAPHORE = 1;
                }
            }
            catch (Exception e)
            {
                ObjectCatchHandler(e);
            }
            finally
            {
                ObjectFinallyHandler(eventArgs);
            }
            return this;
        }

        /// <summary>
        /// Runs after initialization and sets SEMAPHORE to 1. Until then the field holds its
        /// default of 0, so every push or change that arrives earlier is ignored.
        /// </summary>
        public override object FunctionMain(object __obj__)
        {
            try
            {
                SplusExecutionContext context = SplusFunctionMainStartCode();
                //master will take care of connecting it up.
                SEMAPHORE = 1;
            }
            catch (Exception e)
            {
                ObjectCatchHandler(e);
            }
            finally
            {
                ObjectFinallyHandler();
            }
            return __obj__;
        }

        /// <summary>
        /// Creates the strings and the signals, registers the signals under their indices and
        /// attaches the event handlers.
        /// </summary>
        public override void LogosSplusInitialize()
        {
            _SplusNVRAM = new SplusNVRAM(this);

            // A capacity of 110 matches FROMDEVICE and is more than enough for the 25-character
            // reply.
            STEMP = new CrestronString(CrestronStringEncoding.eEncodingASCII, 110, this);
            // One character is enough to receive the result of the acknowledgement Gather, which
            // is not read afterwards.
            ACKTEMP = new CrestronString(CrestronStringEncoding.eEncodingASCII, 1, this);
            // Each level and shift string holds exactly one two-byte field of the set message.
            VOL1IN_STR = new CrestronString(CrestronStringEncoding.eEncodingASCII, 2, this);
            VOL2IN_STR = new CrestronString(CrestronStringEncoding.eEncodingASCII, 2, this);
            VOL3IN_STR = new CrestronString(CrestronStringEncoding.eEncodingASCII, 2, this);
            VOL4IN_STR = new CrestronString(CrestronStringEncoding.eEncodingASCII, 2, this);
            VOL1SHIFTIN_STR = new CrestronString(CrestronStringEncoding.eEncodingASCII, 2, this);
            VOL2SHIFTIN_STR = new CrestronString(CrestronStringEncoding.eEncodingASCII, 2, this);
            VOL3SHIFTIN_STR = new CrestronString(CrestronStringEncoding.eEncodingASCII, 2, this);
            VOL4SHIFTIN_STR = new CrestronString(CrestronStringEncoding.eEncodingASCII, 2, this);
            AUXVOL1_1IN_STR = new CrestronString(CrestronStringEncoding.eEncodingASCII, 2, this);
            AUXVOL1_2IN_STR = new CrestronString(CrestronStringEncoding.eEncodingASCII, 2, this);
            AUXVOL1_3IN_STR = new CrestronString(CrestronStringEncoding.eEncodingASCII, 2, this);
            AUXVOL1_4IN_STR = new CrestronString(CrestronStringEncoding.eEncodingASCII, 2, this);

            // The single digital input, registered at index 0.
            GETVOLUMES = new DigitalInput(0, this);
            m_DigitalInputList.Add(0, GETVOLUMES);

            // Analog inputs 0 to 3 are the main channels and 4 to 7 the aux channels. The output
            // indices below follow the same order.
            VOLUME1IN = new AnalogInput(0, this);
            m_AnalogInputList.Add(0, VOLUME1IN);
            VOLUME2IN = new AnalogInput(1, this);
            m_AnalogInputList.Add(1, VOLUME2IN);
            VOLUME3IN = new AnalogInput(2, this);
            m_AnalogInputList.Add(2, VOLUME3IN);
            VOLUME4IN = new AnalogInput(3, this);
            m_AnalogInputList.Add(3, VOLUME4IN);
            AUXVOLUME1_1IN = new AnalogInput(4, this);
            m_AnalogInputList.Add(4, AUXVOLUME1_1IN);
            AUXVOLUME1_2IN = new AnalogInput(5, this);
            m_AnalogInputList.Add(5, AUXVOLUME1_2IN);
            AUXVOLUME1_3IN = new AnalogInput(6, this);
            m_AnalogInputList.Add(6, AUXVOLUME1_3IN);
            AUXVOLUME1_4IN = new AnalogInput(7, this);
            m_AnalogInputList.Add(7, AUXVOLUME1_4IN);

            // Output n reports the channel that input n sets.
            VOLUME1OUT = new AnalogOutput(0, this);
            m_AnalogOutputList.Add(0, VOLUME1OUT);
            VOLUME2OUT = new AnalogOutput(1, this);
            m_AnalogOutputList.Add(1, VOLUME2OUT);
            VOLUME3OUT = new AnalogOutput(2, this);
            m_AnalogOutputList.Add(2, VOLUME3OUT);
            VOLUME4OUT = new AnalogOutput(3, this);
            m_AnalogOutputList.Add(3, VOLUME4OUT);
            AUXVOLUME1_1OUT = new AnalogOutput(4, this);
            m_AnalogOutputList.Add(4, AUXVOLUME1_1OUT);
            AUXVOLUME1_2OUT = new AnalogOutput(5, this);
            m_AnalogOutputList.Add(5, AUXVOLUME1_2OUT);
            AUXVOLUME1_3OUT = new AnalogOutput(6, this);
            m_AnalogOutputList.Add(6, AUXVOLUME1_3OUT);
            AUXVOLUME1_4OUT = new AnalogOutput(7, this);
            m_AnalogOutputList.Add(7, AUXVOLUME1_4OUT);

            // The serial input holds up to 110 characters, and it and the serial output are
            // registered at index 8.
            FROMDEVICE = new StringInput(8, 110, this);
            m_StringInputList.Add(8, FROMDEVICE);

            TODEVICE = new StringOutput(8, this);
            m_StringOutputList.Add(8, TODEVICE);

            // A push on GETVOLUMES triggers a read-back only.
            GETVOLUMES.OnDigitalPush.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(GETVOLUMES_OnPush_0), false));
            // Each analog input gets its own handler, and each handler differs from the others
            // only in the channel strings it writes.
            VOLUME1IN.OnAnalogChange.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(VOLUME1IN_OnChange_1), true));
            VOLUME2IN.OnAnalogChange.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(VOLUME2IN_OnChange_2), true));
            VOLUME3IN.OnAnalogChange.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(VOLUME3IN_OnChange_3), true));
            VOLUME4IN.OnAnalogChange.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(VOLUME4IN_OnChange_4), true));
            AUXVOLUME1_1IN.OnAnalogChange.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(AUXVOLUME1_1IN_OnChange_5), true));
            AUXVOLUME1_2IN.OnAnalogChange.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(AUXVOLUME1_2IN_OnChange_6), true));
            AUXVOLUME1_3IN.OnAnalogChange.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(AUXVOLUME1_3IN_OnChange_7), true));
            AUXVOLUME1_4IN.OnAnalogChange.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(AUXVOLUME1_4IN_OnChange_8), true));

            // SplusNVRAM has no fields, so this registers no stored values.
            _SplusNVRAM.PopulateCustomAttributeList(true);

            NVRAM = _SplusNVRAM;
        }

        public override void LogosSimplSharpInitialize()
        {
            // Runs separately from LogosSplusInitialize. The handlers and UPDATEGETVOLUMES call
            // this object without checking it for null.
            MYSMSNETPROCESSOR = new SMSNET.SMSNETProcessor();
        }

        /// <summary>
        /// Passes the instance name, reference ID and encoding on to SplusObject, with no further
        /// setup.
        /// </summary>
        public UserModuleClass_SMS_NET_5535_FAMILY_VOLUME_PROCESSOR_V2_1(string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType) : base(InstanceName, ReferenceID, nEncodingType)
        {
        }

        /// <summary>
        /// Empty NVRAM structure required by the S+ runtime. It holds no data.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
            public SplusNVRAM(SplusObject __caller__) : base(__caller__)
            {
            }
        }
    }
}
