/*
 * Timer-backed record of a hero's fantom. Its id comes from "fid" and its state from "tid", while
 * the remaining and total times come from the TimerData base. HeroData reads it to answer its
 * fantom questions.
 */
using System;
using Braredex.Vikings.Server.API;

namespace Data
{
    public class FantomData : TimerData
    {
        /// <summary>Конструктор</summary>
        /// <param name="data">Данные</param>
        /// <param name="receiveTime">Время получения данных</param>
        public FantomData(SimpleJson.JSONNode data, DateTime receiveTime) : base(data, receiveTime)
        {
        }

        /// <summary>Id фантома</summary>
        public int Id
        {
            get { return GetCachedInt("fid"); }
        }

        /// <summary>Состояние</summary>
        public HeroStateType State
        {
            get { return (HeroStateType)GetCachedInt("tid"); }
        }
    }
}
