/*
 * Config-file load task whose start and update steps do nothing; it holds a file name, a parse
 * table, line lists and frame-batching settings, and its EndTask resets that state before
 * advancing the queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Load
{
    public class LoadTaskConfig : LoadTaskBase
    {
        protected string _fileName;
        protected Hashtable m_tbCsvTable;
        protected List<string> _lines;
        private List<string> _propNames;

        /// <summary>
        /// Selects batched per-frame loading; it is set by the two-argument constructor or by
        /// SetIsFrameLoad.
        /// </summary>
        bool _framesLoad = false;
        int _readLine = 0;
        bool _loadDone = false;
        int _delay = 0;
        int _frameLoadLines = 150; //每帧读取的行数

        public LoadTaskConfig()
        {
        }

        public LoadTaskConfig(string fileName)
        {
            _fileName = fileName;
        }
        public LoadTaskConfig(string fileName, bool framesLoad)
        {
            this._fileName = fileName;
            this._framesLoad = framesLoad;
        }

        public override void StartTask()
        {
        }

        public override void UpdateTask()
        {
        }

        public override void EndTask()
        {
            // Resets the progress counters and clears the collections so the same instance can be
            // queued again; base.EndTask comes last because it starts the next task synchronously.
            _loadDone = false;
            _readLine = 0;
            _delay = 0;
            if (m_tbCsvTable != null)
            {
                m_tbCsvTable.Clear();
            }
            if (_lines != null)
            {
            }
            if (_propNames != null)
            {
                _propNames.Clear();
            }
            base.EndTask();
        }

        public void SetFrameLoadLines(int lines)
        {
            _frameLoadLines = lines;
        }

        public void SetIsFrameLoad(bool isFrameLoad)
        {
            _framesLoad = isFrameLoad;
        }

        /// <summary>
        /// Empty hooks that subclasses override to act before loading, per parsed line, and after
        /// loading.
        /// </summary>
        protected virtual void LoadDoneConfig()
        {
        }

        protected virtual void PreLoadConfig()
        {

        }

        protected virtual void LoadDoneConfigLine(Hashtable lineData)
        {
        }

        protected virtual void PostLoadConfig()
        {

        }
    }
}
