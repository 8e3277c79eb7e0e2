/*
 * Converts each byte of a serial input string into two uppercase hexadecimal characters and drives
 * the joined text onto a serial output. LogosSplusInitialize creates the input and output signals
 * and registers both under index 0 in their lists. It then attaches the change handler to the
 * input. Each later change runs that handler, which rebuilds the hex text from an empty string and
 * writes it out in one call. The nested event and mutex wrappers turn boolean results into 1 or 0.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;

namespace UserModule_HEX_TO_STRING
{
    public class UserModuleClass_HEX_TO_STRING : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        const uint RX__DOLLAR____AnalogSerialInput__ = 0;
        const uint TX__DOLLAR____AnalogSerialOutput__ = 0;
        StringInput RX__DOLLAR__;
        StringOutput TX__DOLLAR__;
        SplusNVRAM _SplusNVRAM;
        
        private object RX__DOLLAR___OnChange_0 (object __EventInfo__)
        { 
            Crestron.Logos.SplusObjects.SignalEventArgs args = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(args);
                ushort IDX = 0;
                ushort HEX = 0;
                CrestronString HEXSTRING;
                // The capacity of 510 is twice the 255-character input limit, so a full input
                // still fits at two hex digits per byte.
                HEXSTRING  = new CrestronString( CrestronStringEncoding.eEncodingANSI, 510, this );
                
                __context__.SourceCodeLine = 13;
                ushort INPUTLENGTH = (ushort)(Functions.Length( RX__DOLLAR__ )); 
                // Byte positions start at 1, so IDX runs from 1 through INPUTLENGTH. An empty
                // input skips the loop and sends an empty string.
                for ( IDX  = 1 ; IDX  <= INPUTLENGTH ; IDX++ ) 
                    { 
                    __context__.SourceCodeLine = 15;
                    HEX = Byte( RX__DOLLAR__ , IDX ) ; 
                    __context__.SourceCodeLine = 16;
                    // Appends the current byte as two uppercase, zero-padded digits after the text
                    // built so far. For input bytes 0x41 and 0x0A, the string grows to "41" and
                    // then to "410A".
                    MakeString ( HEXSTRING , "{0}{1:X2}", HEXSTRING , HEX ) ; 
                    } 
                
                __context__.SourceCodeLine = 18;
                // The output is written once after the loop, not once per byte, so receivers see
                // only the finished string.
                MakeString ( TX__DOLLAR__ , "{0}", HEXSTRING ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( args ); }
            return this;
            
        }
        
        
        public override object FunctionMain (  object __obj__ ) 
            { 
            try
            {
                SplusExecutionContext __context__ = SplusFunctionMainStartCode();
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(); }
            return __obj__;
            
        }
        
        
        public override void LogosSplusInitialize()
        {
            SocketInfo __socketinfo__ = new SocketInfo( 1, this );
            InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
            _SplusNVRAM = new SplusNVRAM( this );
            // 255 is the longest input this signal holds, and the handler's 510-character buffer
            // is sized against it.
            RX__DOLLAR__  = new Crestron.Logos.SplusObjects.StringInput( RX__DOLLAR____AnalogSerialInput__, 255, this );
            m_StringInputList.Add( RX__DOLLAR____AnalogSerialInput__, RX__DOLLAR__ );
            
            TX__DOLLAR__  = new Crestron.Logos.SplusObjects.StringOutput( TX__DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( TX__DOLLAR____AnalogSerialOutput__, TX__DOLLAR__ );
            
            
            // Without this registration the input would still be created, but changes to it would
            // never produce output.
            RX__DOLLAR__.OnSerialChange.Add( new Crestron.Logos.SplusObjects.InputChangeHandlerWrapper(RX__DOLLAR___OnChange_0, false) );
            
            _SplusNVRAM.PopulateCustomAttributeList( true );
            
            NVRAM = _SplusNVRAM;
            
        }
        
        public override void LogosSimplSharpInitialize()
        {
            
            
        }
        
        public UserModuleClass_HEX_TO_STRING ( string InstanceName , string ReferenceID , Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName , ReferenceID , nEncodingType ) 
            { 
            } 
        
        /// <summary>
        /// Reports null as the integer 1 and anything else as 0, rather than as a bool.
        /// </summary>
        public int IsNull( object obj ) 
            { 
            if ( obj == null )
                return 1;
            
            return 0;
            
            }
            
        [Crestron.Logos.SplusObjects.SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : Crestron.Logos.SplusObjects.SplusStructureBase
        {
        
            public SplusNVRAM( Crestron.Logos.SplusObjects.SplusObject __caller__ ) : base( __caller__ ) {}
            
        }
        
        
        public class __CEvent__ : Crestron.SimplSharp.CEvent
        {
            public __CEvent__() {}
            public void Close() { base.Close(); }
            /// <summary>
            /// Hides the base Reset so that true becomes 1 and false becomes 0. Set and Wait follow
            /// the same pattern.
            /// </summary>
            public new int Reset() { if(base.Reset()) return 1; else return 0; }
            public new int Set() { if(base.Set()) return 1; else return 0; }
            public new int Wait( int timeOutInMs ) { if(base.Wait( timeOutInMs )) return 1; else return 0; }
        }
        
        public class __CMutex__ : Crestron.SimplSharp.CMutex
        {
            public __CMutex__() {}
            
            public void Close() { base.Close(); }
            public new void ReleaseMutex() { base.ReleaseMutex(); }
            /// <summary>
            /// Returns 1 when the mutex is acquired and 0 otherwise, matching the integer style of
            /// the event wrapper.
            /// </summary>
            public new int WaitForMutex() { if(base.WaitForMutex()) return 1; else return 0; }
             
        }
        
    }
}
