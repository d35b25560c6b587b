using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;



namespace MelviRex.Tools
{
    /// <summary>
    /// 작업 파일 클래스
    /// </summary>
    public class Job
    {
        /// <summary>
        /// 작업 파일 바이너리 데이터 생성자
        /// </summary>
        /// <param name="data">작업 파일 바이너리 데이터</param>
        public Job(IEnumerable<byte> data)
        {
            // Data keeps its own copy of the input bytes, but Header and Body below get new lists
            // cut from it by Take/Skip/ToList, so later edits through Header or Body do not show
            // up in Data.
            Data = new List<byte>(data);
            // The header is always the first 40 bytes; a file shorter than that gives a short
            // header list, and any property reading past its end throws.
            Header = new JobHeader(Data.Take(JobHeader.Size).ToList());
            // Everything after the header is the body, parsed as StepCount steps; a file with
            // fewer bytes than its steps need leaves the step lists short rather than failing
            // here.
            Body = new JobBody(Data.Skip(JobHeader.Size).Take(Data.Count - JobHeader.Size).ToList(), Header.StepCount);
        }

        /// <summary>
        /// 작업 파일 생성자
        /// </summary>
        /// <param name="no">작업번호</param>
        /// <param name="count">나사 개수</param>
        /// <param name="step">스텝 개수</param>
        /// <param name="name">작업명</param>
        public Job(int no, int step, int count, string name)
        {
            // Header fields are little-endian 16-bit values: no 0x0102 is stored as 0x02 then
            // 0x01, and anything above 0xFFFF loses its high bits.
            Data = new List<byte>(JobHeader.Size)
            {
                (byte) (no & 0xFF),
                (byte)((no >> 8) & 0xFF),
                (byte) (step & 0xFF),
                (byte)((step >> 8) & 0xFF),
                (byte) (count & 0xFF),
                (byte)((count >> 8) & 0xFF),
                0,
                0
            };
            // The name is appended right after the 8 fixed bytes, so a name longer than 32 ASCII
            // characters makes Data longer than the header and spills into what the body is parsed
            // from.
            Data.AddRange(Encoding.ASCII.GetBytes(name));
            // Padding brings Data up to exactly 40 bytes, so a short name ends in zeros, which the
            // Name getter strips.
            if (Data.Count < JobHeader.Size)
            {
                Data.AddRange(new byte[JobHeader.Size - Data.Count]);
            }
            Header = new JobHeader(Data.Take(JobHeader.Size).ToList());
            // The body is empty here, so it is parsed as no steps whatever `step` the header holds.
            Body = new JobBody(Data.Skip(JobHeader.Size).Take(Data.Count - JobHeader.Size).ToList(), 0);
        }

        /// <summary>
        /// 작업 파일 바이너리 데이터
        /// </summary>
        public List<byte> Data { get; set; }
        /// <summary>
        /// 작업 파일 헤더
        /// </summary>
        public JobHeader Header { get; set; }
        /// <summary>
        /// 작업 파일 보디
        /// </summary>
        public JobBody Body { get; set; }

        /// <summary>
        /// 작업 파일 헤더 클래스
        /// </summary>
        public class JobHeader
        {
            /// <summary>
            /// 작업 파일 헤더 크기(byte)
            /// </summary>
            public static int Size = 40;

            /// <summary>
            /// 작업 파일 헤더 바이너리 데이터
            /// </summary>
            public List<byte> Data { get; set; }

            /// <summary>
            /// 작업 파일 헤더 생성자
            /// </summary>
            /// <param name="data">작업 파일 헤더 바이너리 데이터</param>
            public JobHeader(List<byte> data)
            {
                Data = data;
            }

            /// <summary>
            /// 작업 번호
            /// </summary>
            public int JobNo
            {
                // Low byte at index 0, high byte at index 1; every 16-bit field in this file uses
                // that same order.
                get => Data[1] << 8 | Data[0];
                set
                {
                    Data[1] = (byte)((value >> 8) & 0xFF);
                    Data[0] = (byte)(value & 0xFF);
                }
            }
            /// <summary>
            /// 스텝 개수
            /// </summary>
            public int StepCount
            {
                get => Data[3] << 8 | Data[2];
                set
                {
                    Data[3] = (byte)((value >> 8) & 0xFF);
                    Data[2] = (byte)(value & 0xFF);
                }
            }
            /// <summary>
            /// 나사 개수
            /// </summary>
            public int ScrewCount
            {
                get => Data[5] << 8 | Data[4];
                set
                {
                    Data[5] = (byte)((value >> 8) & 0xFF);
                    Data[4] = (byte)(value & 0xFF);
                }
            }
            /// <summary>
            /// 더미 데이터
            /// </summary>
            public int Dummy
            {
                get => Data[7] << 8 | Data[6];
                set
                {
                    Data[7] = (byte)((value >> 8) & 0xFF);
                    Data[6] = (byte)(value & 0xFF);
                }
            }
            /// <summary>
            /// 작업명칭
            /// </summary>
            public string Name
            {
                // The name field is bytes 8..39; all zero bytes are removed, not only trailing
                // ones, so any text after an embedded zero is joined onto the text before it.
                get => Encoding.ASCII.GetString(Data.Skip(8).Take(32).ToArray()).Replace("\0", "");
                set
                {
                    // Characters outside ASCII become '?' bytes, so non-ASCII names cannot be read
                    // back unchanged.
                    var nameByte = Encoding.ASCII.GetBytes(value);

                    // The whole 32-byte field is zeroed first so that a shorter new name leaves no
                    // tail from the old one.
                    for (var i = 0; i < 32; i++)
                    {
                        Data[8 + i] = 0x00; //처음 초기화
                    }
                    // Nothing limits the name length; more than 32 bytes runs past the field, and
                    // past index 39 it throws because the header list is only 40 bytes long.
                    for (var x = 0; x < nameByte.Length; x++)
                    {
                        Data[8 + x] = nameByte[x]; //값 입력
                    }
                }
            }
        }

        /// <summary>
        /// 작업 파일 보디 클래스
        /// </summary>
        public class JobBody
        {
            /// <summary>
            /// 작업 파일 보디 크기(byte)
            /// </summary>
            public int Size => Data.Count;

            /// <summary>
            /// 작업 파일 보디 바이너리 데이터
            /// </summary>
            public List<byte> Data { get; set; }

            /// <summary>
            /// 작업 파일 보디 생성자
            /// </summary>
            /// <param name="data">작업 파일 보디 바이너리 데이터</param>
            /// <param name="count">스텝개수</param>
            public JobBody(List<byte> data, int count)
            {
                // Steps are laid out back to back: a 36-byte step header, a 200-byte step body,
                // then, for a fastening step only, ScrewCount positions of 46 bytes each.
                Data = data;

                Headers = new List<StepHeader>(count);
                Bodies = new List<StepBody>(count);

                var idx = 0;
                for (var i = 0; i < count; i++)
                {
                    // A header cut from too few bytes is still created, but reading its Type then
                    // throws ArgumentOutOfRangeException from the list indexer.
                    Headers.Add(new StepHeader(Data.Skip(idx).Take(StepHeader.HeaderSize).ToList()));
                    idx += StepHeader.HeaderSize;

                    switch (Headers[i].Type)
                    {
                        // A None step adds no entry to Bodies but still skips its 200 body bytes,
                        // so Bodies can be shorter than Headers and their indexes no longer line
                        // up.
                        case StepType.None:
                            break;
                        case StepType.Fastening:
                            // Positions come after the 200-byte body, so each one is read at idx +
                            // BodySize while idx advances 46 per screw; for example, 3 screws take
                            // 236 + 138 = 374 bytes in total.
                            var step = new StepFastening(Data.Skip(idx).Take(StepBody.BodySize).ToList());
                            for (var x = 0; x < step.ScrewCount; x++)
                            {
                                step.PosList.Add(new Pos(Data.Skip(idx + StepBody.BodySize).Take(Pos.PosSize).ToList()));
                                idx += Pos.PosSize;
                            }
                            Bodies.Add(step);
                            break;
                        case StepType.Input:
                            Bodies.Add(new StepInput(Data.Skip(idx).Take(StepBody.BodySize).ToList()));
                            break;
                        case StepType.Output:
                            Bodies.Add(new StepOutput(Data.Skip(idx).Take(StepBody.BodySize).ToList()));
                            break;
                        case StepType.Delay:
                            Bodies.Add(new StepDelay(Data.Skip(idx).Take(StepBody.BodySize).ToList()));
                            break;
                        case StepType.Message:
                            Bodies.Add(new StepMessage(Data.Skip(idx).Take(StepBody.BodySize).ToList()));
                            break;
                        default:
                            // A type word outside 0..5 stops the whole parse, since any step after
                            // it cannot be located.
                            throw new ArgumentOutOfRangeException();
                    }

                    // Skips the body; for fastening steps idx has already moved past the position
                    // blocks.
                    idx += StepBody.BodySize;
                }
            }


            /// <summary>
            /// 스텝헤더 리스트
            /// </summary>
            public List<StepHeader> Headers { get; set; }
            /// <summary>
            /// 스텝보디 리스트
            /// </summary>
            public List<StepBody> Bodies { get; set; }
        }

        /// <summary>
        /// 스텝 헤더 클래스
        /// </summary>
        public class StepHeader
        {
            /// <summary>
            /// 스텝 헤더 크기(byte)
            /// </summary>
            public static int HeaderSize = 36;

            /// <summary>
            /// 스텝 헤더 바이너리 데이터
            /// </summary>
            public List<byte> Data { get; set; }

            /// <summary>
            /// 스텝 헤더 생성자
            /// </summary>
            /// <param name="data">스텝 헤더 바이너리 데이터</param>
            public StepHeader(List<byte> data)
            {
                Data = data;
            }

            /// <summary>
            /// 스텝 헤더 생성자
            /// </summary>
            /// <param name="type">스텝 타입</param>
            /// <param name="name">스텝명</param>
            public StepHeader(StepType type, string name)
            {
                // Starts as 36 zero bytes, so Type defaults to None and Dummy to zero until they
                // are set.
                Data = new List<byte>(new byte[HeaderSize]);
                Type = type;
                Name = name;
            }

            /// <summary>
            /// 스텝 타입
            /// </summary>
            public StepType Type
            {
                // The two-byte word is cast to StepType with no check; JobBody rejects values
                // outside the enum.
                get => (StepType)(Data[1] << 8 | Data[0]);
                set
                {
                    Data[1] = (byte)(((int)value >> 8) & 0xFF);
                    Data[0] = (byte)((int)value & 0xFF);
                }
            }
            /// <summary>
            /// 더미 데이터
            /// </summary>
            public short Dummy
            {
                get => (short)(Data[3] << 8 | Data[2]);
                set
                {
                    Data[3] = (byte)((value >> 8) & 0xFF);
                    Data[2] = (byte)(value & 0xFF);
                }
            }
            /// <summary>
            /// 스텝명
            /// </summary>
            public string Name
            {
                // The step name takes bytes 4..35, the rest of the 36-byte header.
                get => Encoding.ASCII.GetString(Data.Skip(4).Take(32).ToArray()).Replace("\0", "");
                set
                {
                    var nameByte = Encoding.ASCII.GetBytes(value);

                    for (var i = 0; i < 32; i++)
                    {
                        Data[4 + i] = 0x00; //처음 초기화
                    }
                    // Names longer than 32 bytes write past index 35 and throw.
                    for (var x = 0; x < nameByte.Length; x++)
                    {
                        Data[4 + x] = nameByte[x]; //값 입력
                    }
                }
            }
        }

        /// <summary>
        /// 스텝 보디 클래스
        /// </summary>
        public class StepBody
        {
            /// <summary>
            /// 스텝 보디 크기(byte)
            /// </summary>
            public static int BodySize = 200;
            /// <summary>
            /// 스텝 보디 바이너리 데이터
            /// </summary>
            public List<byte> Data { get; set; }

            /// <summary>
            /// 스텝 보디 생성자
            /// </summary>
            /// <param name="data">스텝 보디 바이너리 데이터</param>
            public StepBody(List<byte> data)
            {
                Data = data;
            }

            /// <summary>
            /// 스텝 보디 생성자
            /// </summary>
            public StepBody()
            {
                // Every body is exactly 200 bytes, whatever its type; fields not used by a subtype
                // stay zero.
                Data = new List<byte>(new byte[BodySize]);
            }
        }

        /// <summary>
        /// 나사조이기 스텝 바디 클래스
        /// </summary>
        public class StepFastening : StepBody
        {
            //스텝 생성자 : List<byte> Data
            //불러오기용 생성자
            //StepType.FastIng 스텝 내용이 담긴 바이트 Data를 List로 불러옴
            public StepFastening(List<byte> data) : base(data)
            {
                // The base constructor already stores data; this assignment repeats it.
                Data = data;
                // PosList starts empty; JobBody fills it from the bytes that follow the body.
                PosList = new List<Pos>();
            }

            //바이트 데이터가 없을 때 사용하는 생성자
            public StepFastening()
            {
                // The base parameterless constructor has already allocated 200 zero bytes; this
                // replaces them with another zeroed buffer.
                Data = new List<byte>(new byte[BodySize]);
                PosList = new List<Pos>();
            }

            //StepFastening 클래스 멤버 변수
            //나사조이기 스텝에 대한 정보

            //StateNonSeq
            // 비순서 체결 여부를 알 수 있는 bool 변수
            public bool StateNonSeq
            {
                // Any nonzero value in either byte counts as true, but the setter writes only byte
                // 0, so a stray high byte keeps this true after it is set to false.
                get => (Data[1] << 8 | Data[0]) != 0 ? true : false;
                set => Data[0] = (byte)(value ? 1 : 0);
            }

            //나사 체결 횟수에 대한 Get, set 프로퍼티
            public int ScrewCount
            {
                // This count decides how many 46-byte positions JobBody reads after this body; if
                // it differs from PosList.Count, the layout is no longer consistent.
                get => Data[3] << 8 | Data[2];
                set
                {
                    Data[3] = (byte)((value >> 8) & 0xFF); Data[2] = (byte)(value & 0xFF);
                }
            }

            //원의 크기에 대한 Get, set 프로퍼티
            public int CircleSize
            {
                get => (Data[5] << 8 | Data[4]);
                set { Data[5] = (byte)((value >> 8) & 0xFF); Data[4] = (byte)(value & 0xFF); }
            }

            //원의 색상에 대한 Get, set 프로퍼티
            public int CircleColor
            {
                get => (Data[7] << 8 | Data[6]);
                set { Data[7] = (byte)((value >> 8) & 0xFF); Data[6] = (byte)(value & 0xFF); }
            }

            //이미지 명에 대한 Get, set 프로퍼티
            public string ImageName
            {
                // Bytes 8 and 9 are unused; the image name takes bytes 10..41.
                get => Encoding.ASCII.GetString(Data.Skip(10).Take(32).ToArray()).Replace("\0", "");
                set
                {
                    var nameByte = Encoding.ASCII.GetBytes(value);

                    for (var i = 0; i < 32; i++)
                    {
                        Data[10 + i] = 0x00; //처음 초기화
                    }
                    for (var x = 0; x < nameByte.Length; x++)
                    {
                        Data[10 + x] = nameByte[x]; //값 입력
                    }
                }
            }


            //나사조이기 스텝바디의 PosList
            public List<Pos> PosList { get; set; }
        }

        /// <summary>
        /// 입력 스텝 바디 클래스
        /// </summary>
        public class StepInput : StepBody
        {
            //스텝 생성자 : List<byte> Data
            //불러오기용 생성자
            //StepType.Input 스텝 내용이 담긴 바이트 Data를 List로 불러옴
            public StepInput(List<byte> data) : base(data)
            {
                Data = data;
            }
            //새로운 인풋 스텝을 생성할 때 쓰이는 생성자
            public StepInput()
            {
                Data = new List<byte>(new byte[BodySize]);
            }

            //StepInput 클래스 멤버 변수
            //입력 스텝에 대한 정보
            //입력 번호에 대한 Get , Set 프로퍼티
            public int Value
            {
                // The input number is stored in bytes 0..1, and the input type in bytes 2..3.
                get => (Data[1] << 8 | Data[0]);
                set { Data[1] = (byte)((value >> 8) & 0xFF); Data[0] = (byte)(value & 0xFF); }
            }

            //입력 타입에 대한 Get , Set 프로퍼티
            public InputType Type
            {
                get => (InputType)(Data[3] << 8 | Data[2]);
                set { Data[3] = (byte)(((int)value >> 8) & 0xFF); Data[2] = (byte)((int)value & 0xFF); }
            }
        }

        /// <summary>
        /// 출력 스텝 바디 클래스
        /// </summary>
        public class StepOutput : StepBody
        {
            //스텝 생성자 : List<byte> Data
            //불러오기용 생성자
            //StepType.Output 스텝 내용과 출력 포트별 타입 정보를 담은 바이트 데이터 Data를 List로 불러옴
            public StepOutput(List<byte> data) : base(data)
            {
                Data = data;
            }

            //새로운 아웃풋 스텝을 생성할 때 쓰이는 생성자
            public StepOutput()
            {
                Data = new List<byte>(new byte[BodySize]);
                // A new output step gets a 500 ms time.
                Time = 500;
            }

            //StepOutput 클래스 멤버 변수
            //출력 스텝에 대한 정보
            //출력 값을 Get, Set 프로퍼티
            public int Value
            {
                get => (Data[1] << 8 | Data[0]);
                set { Data[1] = (byte)((value >> 8) & 0xFF); Data[0] = (byte)(value & 0xFF); }
            }
            // 출력 타입에 대한 Get , Set 프로퍼티
            public List<OutputType> Type
            {
                get
                {
                    var list = new List<OutputType>();
                    // Twelve output types, one 16-bit word each, fill bytes 2..25; the getter
                    // returns a fresh list, so changing an item in it does not write back.
                    for (var i = 0; i < 12; i++)
                    {
                        list.Add((OutputType)(Data[i * 2 + 3] << 8 | Data[i * 2 + 2]));
                    }
                    return list;
                }
                set
                {
                    // The setter always reads 12 entries; a list with fewer than 12 throws.
                    for (var i = 0; i < 12; i++)
                    {
                        Data[i * 2 + 3] = (byte)(((int)value[i] >> 8) & 0xFF);
                        Data[i * 2 + 2] = (byte)((int)value[i] & 0xFF);
                    }
                }
            }
            // 출력 타임에 대한 Get , Set 프로퍼티 (ms 단위)
            public int Time
            {
                // The time sits in bytes 26..27, right after the 12 type words.
                get => (Data[27] << 8 | Data[26]);
                set { Data[27] = (byte)((value >> 8) & 0xFF); Data[26] = (byte)(value & 0xFF); }
            }
        }

        /// <summary>
        /// 딜레이 스텝 바디 클래스
        /// </summary>
        public class StepDelay : StepBody
        {

            //스텝 생성자 : List<byte> Data
            //불러오기용 생성자
            //StepType.Delay 스텝 내용에 대한 정보가 담긴 바이트 Data를 List로 불러옴
            public StepDelay(List<byte> data) : base(data)
            {
                Data = data;
            }
            //새로운 딜레이 스텝을 스텝 생성할 때 쓰이는 생성자
            public StepDelay()
            {
                Data = new List<byte>(new byte[BodySize]);
                // A new delay step defaults to a timed wait of 500.
                Type = DelayType.Time;
                Time = 500;
            }

            //StepDelay 클래스 멤버 변수
            //Delay 스텝에 대한 정보
            //Delay 타입에 대한 정보가 담긴 변수
            //Barcode, Confirm, Time
            public DelayType Type
            {
                get => (DelayType)(Data[1] << 8 | Data[0]);
                set { Data[1] = (byte)(((int)value >> 8) & 0xFF); Data[0] = (byte)((int)value & 0xFF); }
            }


            //Dealy Time 에 대한 Get Set 프로퍼티
            public int Time
            {
                get => (Data[3] << 8 | Data[2]);
                set { Data[3] = (byte)((value >> 8) & 0xFF); Data[2] = (byte)(value & 0xFF); }
            }

            //바코드 스타트
            //Dealy Barcode Start 에 대한 Get Set 프로퍼티
            public int Start
            {
                // Start and End are kept as plain 16-bit numbers next to the 32-byte barcode
                // string at bytes 8..39.
                get => (Data[5] << 8 | Data[4]);
                set { Data[5] = (byte)((value >> 8) & 0xFF); Data[4] = (byte)(value & 0xFF); }
            }

            //바코드 끝
            //Dealy Barcode End 에 대한 Get Set 프로퍼티
            public int End
            {
                get => (Data[7] << 8 | Data[6]);
                set { Data[7] = (byte)((value >> 8) & 0xFF); Data[6] = (byte)(value & 0xFF); }
            }
            //바코드 문자열
            //32byte
            //Dealy Barcode 문자열 에 대한 Get Set 프로퍼티
            public string Barcode
            {
                get => Encoding.ASCII.GetString(Data.Skip(8).Take(32).ToArray()).Replace("\0", "");
                set
                {
                    var nameByte = Encoding.ASCII.GetBytes(value);

                    for (var i = 0; i < 32; i++)
                    {
                        Data[8 + i] = 0x00; //처음 초기화
                    }
                    for (var x = 0; x < nameByte.Length; x++)
                    {
                        Data[8 + x] = nameByte[x]; //값 입력
                    }
                }
            }
        }

        /// <summary>
        /// 메시지 스텝 바디 클래스
        /// </summary>
        public class StepMessage : StepBody
        {
            //스텝 생성자 : List<byte> Data
            //불러오기용 생성자
            //StepType.Message 스텝 내용에 대한 정보가 담긴 바이트 Data를 List로 불러옴
            public StepMessage(List<byte> data) : base(data)
            {
                Data = data;
            }

            //새로운 메세지 스텝을 생성할 때 쓰이는 생성자
            public StepMessage()
            {
                Data = new List<byte>(new byte[BodySize]);
            }

            //StepMessage 클래스 멤버 변수
            //Message 스텝에 대한 정보
            //Telnet에 출력 여부
            public bool StateTextMsg
            {
                // Reads both bytes but writes only the low byte, as in the other flags.
                get => (Data[1] << 8 | Data[0]) != 0 ? true : false;
                set => Data[0] = (byte)(value ? 1 : 0);
            }


            //HMI에 이미지 출력 여부
            public bool StateImageMsg
            {
                get => (Data[3] << 8 | Data[2]) != 0 ? true : false;
                set => Data[2] = (byte)(value ? 1 : 0);
            }

            //더미 데이터
            public int Dummy
            {
                get => (Data[5] << 8 | Data[4]);
                set { Data[5] = (byte)((value >> 8) & 0xFF); Data[4] = (byte)(value & 0xFF); }
            }

            //텔넷으로 보낼 메시지
            //32byte * 3
            public List<string> TextMsg
            {
                // Three 32-byte text slots sit back to back at offsets 8, 40 and 72; bytes 6..7
                // are unused.
                get => new List<string>()
            {
                Encoding.ASCII.GetString(Data.Skip(8).Take(32).ToArray()).Replace("\0", ""),
                Encoding.ASCII.GetString(Data.Skip(40).Take(32).ToArray()).Replace("\0", ""),
                Encoding.ASCII.GetString(Data.Skip(72).Take(32).ToArray()).Replace("\0", ""),
            };
                set
                {
                    // Only as many slots as the list holds are rewritten; more than three entries
                    // runs into the image text at 104 and beyond.
                    for (var i = 0; i < value.Count; i++)
                    {
                        var nameByte = Encoding.ASCII.GetBytes(value[i]);

                        for (var x = 0; x < 32; x++)
                        {
                            Data[8 + 32 * i + x] = 0x00; //처음 초기화
                        }
                        for (var x = 0; x < nameByte.Length; x++)
                        {
                            Data[8 + 32 * i + x] = nameByte[x]; //값 입력
                        }
                    }
                }
            }

            // HMI로 보낼 이미지 문자
            public string ImgMsg
            {
                // The image text takes bytes 104..135; the body's last 64 bytes are not used.
                get => Encoding.ASCII.GetString(Data.Skip(104).Take(32).ToArray()).Replace("\0", "");
                set
                {
                    var nameByte = Encoding.ASCII.GetBytes(value);

                    for (var i = 0; i < 32; i++)
                    {
                        Data[104 + i] = 0x00; //처음 초기화
                    }
                    for (var x = 0; x < nameByte.Length; x++)
                    {
                        Data[104 + x] = nameByte[x]; //값 입력
                    }
                }
            }
        }

        /// <summary>
        /// Pos 구조체
        /// </summary>
        public class Pos
        {
            /// <summary>
            /// Pos 구조체 크기(byte)
            /// </summary>
            public static int PosSize = 46;

            /// <summary>
            /// Pos 구조체 바이너리 데이터
            /// </summary>
            public List<byte> Data { get; set; }

            /// <summary>
            /// Pos 구조체 생성자
            /// </summary>
            /// <param name="data">Pos 구조체 바이너리 데이터</param>
            public Pos(List<byte> data)
            {
                Data = data;
            }

            /// <summary>
            /// Pos 구조체 생성자
            /// </summary>
            public Pos()
            {
                // A new position is 46 zero bytes with default tolerances of 200 and 50 on all
                // four values.
                Data = new List<byte>(new byte[PosSize]);
                AreaTol = new List<ushort>(new ushort[] { 200, 200, 200, 200 });
                OkTol = new List<ushort>(new ushort[] { 50, 50, 50, 50 });
            }

            //Pos 클래스 Get, Set 멤버 변수
            //체결할 나사의 원하는 전류, 회전수, 각도, 시간
            public List<short> Value
            {
                // Four signed values in the order the comment gives (current, speed, angle, time);
                // getters return copies, so assign a whole list to change them.
                get => new List<short>()
                {
                    (short)(Data[1] << 8 | Data[0]),
                    (short)(Data[3] << 8 | Data[2]),
                    (short)(Data[5] << 8 | Data[4]),
                    (short)(Data[7] << 8 | Data[6])
                };
                set
                {
                    // Writes only as many entries as given; more than four overwrites AreaTol.
                    for (var i = 0; i < value.Count; i++)
                    {
                        Data[2 * i + 1] = (byte)((value[i] >> 8) & 0xFF);
                        Data[2 * i + 0] = (byte)(value[i] & 0xFF);
                    }
                }
            }


            //Value 와 실제 나사의 전류, 회전수, 각도, 시간의 차이 범위
            public List<ushort> AreaTol
            {
                get => new List<ushort>()
            {
                (ushort)(Data[9] << 8 | Data[8]),
                (ushort)(Data[11] << 8 | Data[10]),
                (ushort)(Data[13] << 8 | Data[12]),
                (ushort)(Data[15] << 8 | Data[14])
            };
                set
                {
                    for (var i = 0; i < value.Count; i++)
                    {
                        Data[2 * i + 9] = (byte)((value[i] >> 8) & 0xFF);
                        Data[2 * i + 8] = (byte)(value[i] & 0xFF);
                    }
                }
            }

            //Value 와 실제 나사의 전류, 회전수, 각도, 시간의 차이 범위
            public List<ushort> OkTol
            {
                get => new List<ushort>()
            {
                (ushort)(Data[17] << 8 | Data[16]),
                (ushort)(Data[19] << 8 | Data[18]),
                (ushort)(Data[21] << 8 | Data[20]),
                (ushort)(Data[23] << 8 | Data[22])
            };
                set
                {
                    for (var i = 0; i < value.Count; i++)
                    {
                        Data[2 * i + 17] = (byte)((value[i] >> 8) & 0xFF);
                        Data[2 * i + 16] = (byte)(value[i] & 0xFF);
                    }
                }
            }

            //시간 설정값
            public List<ushort> Time
            {
                get => new List<ushort>()
            {
                (ushort)(Data[25] << 8 | Data[24]),
                (ushort)(Data[27] << 8 | Data[26]),
                (ushort)(Data[29] << 8 | Data[28])
            };
                set
                {
                    for (var i = 0; i < value.Count; i++)
                    {
                        // Three time words fill bytes 24..29, followed by two preset words at
                        // 30..33.
                        Data[2 * i + 25] = (byte)((value[i] >> 8) & 0xFF);
                        Data[2 * i + 24] = (byte)(value[i] & 0xFF);
                    }
                }
            }

            //프리셋 설정값
            public List<ushort> Preset
            {
                get => new List<ushort>()
                {
                    (ushort)(Data[31] << 8 | Data[30]),
                    (ushort)(Data[33] << 8 | Data[32])
                };
                set
                {
                    for (var i = 0; i < value.Count; i++)
                    {
                        Data[2 * i + 31] = (byte)((value[i] >> 8) & 0xFF);
                        Data[2 * i + 30] = (byte)(value[i] & 0xFF);
                    }
                }
            }

            //서브 드라이버 사용 여부
            public bool SubDrv
            {
                get => (Data[35] << 8 | Data[34]) != 0 ? true : false;
                set => Data[34] = (byte)(value ? 1 : 0);
            }


            /// <summary>
            /// Two pickup flags, one 16-bit word each at bytes 36..39, and only the low byte is
            /// written.
            /// </summary>
            public List<bool> PickUp
            {
                get => new List<bool>()
            {
                (Data[37] << 8 | Data[36]) != 0 ? true : false,
                (Data[39] << 8 | Data[38]) != 0 ? true : false
            };
                set
                {
                    for (var i = 0; i < value.Count; i++)
                    {
                        Data[2 * i + 36] = (byte)(value[i] ? 1 : 0);
                    }
                }
            }

            //Pos를 사용할지 말지 체크하는 bool 변수
            public bool State
            {
                get => (Data[41] << 8 | Data[40]) != 0 ? true : false;
                set => Data[40] = (byte)(value ? 1 : 0);
            }


            /// <summary>
            /// X and Y are unsigned 16-bit values in the last four bytes, 42..45.
            /// </summary>
            public ushort X
            {
                get => (ushort)(Data[43] << 8 | Data[42]);
                set
                {
                    Data[43] = (byte)((value >> 8) & 0xFF);
                    Data[42] = (byte)(value & 0xFF);
                }
            }

            public ushort Y
            {
                get => (ushort)(Data[45] << 8 | Data[44]);
                set
                {
                    Data[45] = (byte)((value >> 8) & 0xFF);
                    Data[44] = (byte)(value & 0xFF);
                }
            }
        }
    }

    //아웃풋 타입 열거형
    public enum OutputType
    {
        None,
        Continuous,
        Pulse,
        PulseContinuous
    }

    //입력 열거형
    public enum InputType
    {
        ActiveHigh,
        ActiveLow,
        StatusHigh,
        StatusLow
    }

    //스텝 타입 열거형
    public enum StepType
    {
        /// <summary>
        /// Values are the raw 16-bit step type word; reordering them breaks existing files.
        /// </summary>
        None,
        Fastening,
        Input,
        Output,
        Delay,
        Message
    }

    public enum DelayType
    {
        Time,
        Barcode,
        Confirm
    }
}
