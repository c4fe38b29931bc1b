using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using BilleteraMovil.Resources.Img;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Helpers.Timer;
using Telnotor.AppMovil.CoreWallet.Models.General;
using Xamarin.Forms;

namespace BilleteraMovil.ViewModels._2_HomeNavigation
{
    public class VMPopUpGeneratedToken : ExtendedBindableObject
    {
        /// Campo que guardar el valor del token oculto
        private string _maskedToken;

        private bool _hideTokenData;

        /// Campo que almacena la imagen para mostrar el token
        private ImageSource _hideDataCardImage;

        /// Campo que almacena el token
        private string _token;

        /// Campo que alamcena las horas del contador
        private string _hours;

        /// Campo que alamcena los minutos del contador
        private string _minutes;

        /// Campo que alamcena los segundos del contador
        private string _secons;

        /// Campo que alamcena el progreso temporal
        private double _progress;

        /// Campo que alamcena instancia del temporizador
        private readonly Countdown _countdown;

        /// Campo que almacena el color del progreso temporal
        private Color _barProgressColor;

        /// Campo que almacena la posición del carrusel del código QR
        private int _position;

        /// <summary>
        /// Atributo para manejo del token enmascarado
        /// </summary>
        public string MaskedToken
        {
            get
            {
                return _maskedToken;
            }

            set
            {
                _maskedToken = value;
                OnPropertyChanged(nameof(MaskedToken));
            }
        }

        /// <summary>
        /// Atributo que indica si el token se muestra
        /// </summary>
        public bool HideTokenData
        {
            get
            {
                return _hideTokenData;
            }

            set
            {
                _hideTokenData = value;
                OnPropertyChanged(nameof(HideTokenData));
            }
        }

        /// <summary>
        /// Atributo para manejo de la imagen  del token
        /// </summary>
        public ImageSource HideDataCardImage
        {
            get
            {
                return _hideDataCardImage;
            }

            set
            {
                _hideDataCardImage = value;
                OnPropertyChanged(nameof(HideDataCardImage));
            }
        }

        /// <summary>
        /// Comando que muestra la encuesta de la opción
        /// </summary>
        public ICommand ShowSurveyForOptionCommand { get; set; }

        /// <summary>
        /// Atributo para manejo de las horas del temporizador
        /// </summary>
        public string Hours
        {
            get
            {
                return _hours;
            }

            set
            {
                SetProperty(ref _hours, value);
            }
        }

        /// <summary>
        /// Atributo para manejo de los minutos del temporizador
        /// </summary>
        public string Minutes
        {
            get
            {
                return _minutes;
            }

            set
            {
                SetProperty(ref _minutes, value);
            }
        }

        /// <summary>
        /// Atributo para manejo de los segundos del temporizador
        /// </summary>
        public string Secons
        {
            get
            {
                return _secons;
            }

            set
            {
                SetProperty(ref _secons, value);
            }
        }

        /// <summary>
        /// Atributo para manejo del progreso del temporizador
        /// </summary>
        public double Progress
        {
            get
            {
                return _progress;
            }

            set
            {
                SetProperty(ref _progress, value);
            }
        }

        /// <summary>
        /// Atributo para manejo del token
        /// </summary>
        public string Token
        {
            get
            {
                return _token;
            }

            set
            {
                _token = value;
                OnPropertyChanged(nameof(Token));
            }
        }

        /// <summary>
        /// Atributo que controla el color del progreso
        /// </summary>
        public Color BarProgressColor
        {
            get
            {
                return _barProgressColor;
            }

            set
            {
                _barProgressColor = value;
                OnPropertyChanged(nameof(BarProgressColor));
            }
        }

        /// <summary>
        /// Atributo para manejo de la posición del carrusel del código QR
        /// </summary>
        public int Position
        {
            get
            {
                return _position;
            }

            set
            {
                SetProperty(ref _position, value);
            }
        }

        /// <summary>
        /// Constructor de la clase VMPopUpGeneratedToken
        /// </summary>    
        public VMPopUpGeneratedToken()
        {
            BarProgressColor = Color.FromHex("#ff6600");
            Hours = "--";
            Minutes = "--";
            Secons = "--";
            _countdown = new Countdown();
            ShowSurveyForOptionCommand = new Command(async () =>
            {
                await BaseViewModel.ShowSurveyForOption(true);
            });
        }

        /// <summary>
        /// Metodo que controla el muestreo del token en la caja de visualizacion
        /// </summary>
        public void HideDataCard()
        {
            if (HideTokenData)
            {
                HideTokenData = false;
                MaskedToken = "******";
                HideDataCardImage = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_hide_password.png", typeof(ImageResources).GetTypeInfo().Assembly);
            }
            else
            {
                HideTokenData = true;
                MaskedToken = Token;
                HideDataCardImage = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_see_password.png", typeof(ImageResources).GetTypeInfo().Assembly);
            }
        }


        /// <summary>
        /// Metodo de cargue del temporizador
        /// </summary>
        /// <returns>Retorna la tarea</returns>
        public System.Threading.Tasks.Task LoadAsync()
        {
            _countdown.EndDTime = new TimeSpan(0, 00, 00, 00);
            _countdown.StartTime = new TimeSpan(0, 00, 30, 00);
            _countdown.Start();
            _countdown.Ticked += OnCountdownTicked;
            _countdown.Completed += OnCountdownCompleted;
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Evento que se dispara cada segundo
        /// </summary>
        public void OnCountdownTicked()
        {
            Hours = _countdown.RemainTime.Hours.ToString();
            Hours = Hours.Length < 2 ? "0" + Hours : Hours;
            Minutes = _countdown.RemainTime.Minutes.ToString();
            Minutes = Minutes.Length < 2 ? "0" + Minutes : Minutes;
            Secons = _countdown.RemainTime.Seconds.ToString();
            Secons = Secons.Length < 2 ? "0" + Secons : Secons;
            Progress = _countdown.RemainTime.TotalSeconds / _countdown.StartTime.TotalSeconds;

            if (_countdown.RemainTime.TotalSeconds == 15)
            {
                BarProgressColor = Color.Red;
            }
        }

        /// <summary>
        /// Evento que se dispara cuando el contador llega a cero
        /// </summary>
        public void OnCountdownCompleted()
        {
            Hours = "00";
            Minutes = "00";
            Secons = "00";
            Progress = 0;
            Token = "Token expirado";
        }
    }
}
